/*
 * A comment node that keeps the text it was built with and returns it as nodeValue.
 */
namespace Welnevio
{
	public class XMLCommentNode:XMLNode
	{
		string _content;

		public override string nodeValue { get { return _content; } }

		public XMLCommentNode( XMLDocument document, string content ):base( document, NodeType.Comment )
		{
			_content = content;
		}
	}
}
