/*
 * Base type for XML nodes, holding the node kind, the owning document and the parent. Kind and
 * document are fixed by the constructor, and the parent is set afterwards through _SetParent.
 * Subclasses override nodeValue and textContent, whose defaults are null and an empty string.
 */
namespace Welnevio
{
	public abstract class XMLNode
	{
		private NodeType _nodeType;
		protected XMLDocument _document;
		protected XMLNode _parentNode;

		public NodeType nodeType { get { return _nodeType;} }
		public XMLDocument document { get { return _document;} }
		public XMLNode parentNode { get { return _parentNode;} }
		/// <summary>
		/// Null when the parent is the document, is missing, or is any other non-element node.
		/// </summary>
		public XMLElementNode parentElement { get { return _parentNode as XMLElementNode;} }

		/// <summary>
		/// The values match the DOM nodeType numbers, so 5 and 6 have no member.
		/// </summary>
		public enum NodeType
		{			
			Element = 1,
			Attribute = 2,
			Text = 3,
			CDataSection = 4,
			ProcessingInstruction = 7,
			Comment = 8,
			Document = 9,
			DocumentType = 10,
			DocumentFragment = 11  
		}

		public void _SetParent(XMLNode node)
		{
			this._parentNode = node;
		}

		public virtual string nodeValue { get { return null; } }
		public virtual string textContent { get { return ""; } }
		
		public virtual string GetInfo()
		{
			return nodeType + ":" + nodeValue;
		}

		public XMLNode(XMLDocument document, NodeType type)
		{
			this._document = document;
			this._nodeType = type;
		}
	}
}
