/*
 * Names the SVG path-data attribute d as an XML attribute name.
 */
namespace Welnevio
{
	public static class SVGAttributeName
	{
		public static readonly XMLAttributeName d = XMLAttributeName.Create( "d" );
	}
}
