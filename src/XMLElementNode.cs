/*
 * An element node with a name, an optional namespace prefix, an ordered list of child nodes and a
 * list of attributes. AppendChild and SetAttribute make the element the parent of what they add,
 * and RemoveAttribute clears that link again.
 */
using System.Collections.Generic;

namespace Welnevio
{
	public class XMLElementNode:XMLNode
	{
		string _nodeName;
		string _nameSpace;
		List<XMLNode> _children = new List<XMLNode>();
		List<XMLAttributeNode> _attributes = new List<XMLAttributeNode>();

		public string nodeName { get { return _nodeName; } }
		public string nameSpace { get { return _nameSpace; } }

		/// <summary>
		/// "nameSpace:nodeName", or only nodeName without a namespace.
		/// </summary>
		public string fullNodeName
		{
			get { return _nameSpace == null ? _nodeName : ( _nameSpace + ":" + _nodeName ); }
		}

		public int numChildren { get { return _children.Count; } }
		public int numAttributes { get { return _attributes.Count; } }

		public XMLElementNode( XMLDocument document, string nodeName, string nameSpace ):base( document, NodeType.Element )
		{
			_nodeName = nodeName;
			_nameSpace = nameSpace;
		}

		public XMLNode GetChildAt( int index )
		{
			return _children[ index ];
		}

		public void AppendChild( XMLNode node )
		{
			_children.Add( node );
			node._SetParent( this );
		}

		public XMLAttributeNode GetAttributeAt( int index )
		{
			return _attributes[ index ];
		}

		public XMLAttributeNode GetAttribute( string name, string nameSpace )
		{
			// Both parts must match exactly, so a null nameSpace finds only attributes without a
			// prefix; returns null when none matches.
			return _attributes.Find( a => a.name == name && a.nameSpace == nameSpace );
		}

		/// <summary>
		/// Changes the value of an existing attribute or appends a new one.
		/// </summary>
		public void SetAttribute( string name, string value, string nameSpace )
		{
			var attribute = GetAttribute( name, nameSpace );

			if( attribute != null )
			{
				attribute.value = value;
				return;
			}

			// The new attribute belongs to this element's document.
			attribute = new XMLAttributeNode( document, name, nameSpace, value );
			attribute._SetParent( this );
			_attributes.Add( attribute );
		}

		public void RemoveAttribute( XMLAttributeNode attribute )
		{
			// The parent link is cleared only when the attribute really was in this element's
			// list.
			if( _attributes.Remove( attribute ) )
			{
				attribute._SetParent( null );
			}
		}

		public bool HasOnlyTextNodes()
		{
			// Also true for an element with no children, since TrueForAll on an empty list returns
			// true.
			return _children.TrueForAll( c => c.nodeType == NodeType.Text );
		}
	}
}
