/*
 * Shared element names for style and script, each created once.
 */
namespace Welnevio
{
	public static class HTMLElementName
	{
		public static readonly XMLElementNodeName style = XMLElementNodeName.Create( "style" );
		public static readonly XMLElementNodeName script = XMLElementNodeName.Create( "script" );
	}
}
