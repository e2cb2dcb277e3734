using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Root of a document tree; its children are the top-level nodes (roots).
	/// </summary>
	public class XMLDocument:XMLNode
	{
		List<XMLNode> _roots = new List<XMLNode>();

		public int numRoots { get { return _roots.Count; } }

		public XMLDocument():base( null, NodeType.Document )
		{
			_document = this;
		}

		public XMLNode GetChild( int index )
		{
			return _roots[ index ];
		}

		public void AppendChild( XMLNode node )
		{
			_roots.Add( node );
			node._SetParent( this );
		}

		public List<XMLElementNode> querySelectorAll( XMLElementSelector selector )
		{
			return XMLQuery.SelectAllElements( this, selector );
		}
	}
}
