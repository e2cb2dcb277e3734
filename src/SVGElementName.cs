/*
 * Names the SVG path element as an XML element node name.
 */
namespace Welnevio
{
	public static class SVGElementName
	{
		public static readonly XMLElementNodeName path = XMLElementNodeName.Create( "path" );
	}
}
