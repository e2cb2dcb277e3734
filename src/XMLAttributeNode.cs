/*
 * An element attribute holding a name, an optional namespace prefix and a changeable value, which
 * nodeValue returns.
 */
namespace Welnevio
{
	public class XMLAttributeNode:XMLNode
	{
		public readonly string name;
		public readonly string nameSpace;
		public string value;

		public string fullName
		{
			// With nameSpace "svg" and name "x" this gives "svg:x"; a null nameSpace gives just
			// "x".
			get { return nameSpace == null ? name : ( nameSpace + ":" + name ); }
		}

		public override string nodeValue { get { return value; } }

		public XMLAttributeNode( XMLDocument document, string name, string nameSpace, string value ):base( document, NodeType.Attribute )
		{
			this.name = name;
			this.nameSpace = nameSpace;
			this.value = value;
		}
	}
}
