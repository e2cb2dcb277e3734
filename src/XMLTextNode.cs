/*
 * A text node that keeps its content and returns it as nodeValue.
 */
namespace Welnevio
{
	public class XMLTextNode:XMLNode
	{
		string _content;

		public override string nodeValue { get { return _content; } }

		public XMLTextNode( XMLDocument document, string content ):base( document, NodeType.Text )
		{
			_content = content;
		}
	}
}
