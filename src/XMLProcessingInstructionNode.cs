/*
 * A processing-instruction node that keeps its content string and returns it as nodeValue.
 */
namespace Welnevio
{
	public class XMLProcessingInstructionNode:XMLNode
	{
		string _content;

		public override string nodeValue { get { return _content; } }

		public XMLProcessingInstructionNode( XMLDocument document, string content ):base( document, NodeType.ProcessingInstruction )
		{
			_content = content;
		}
	}
}
