/*
 * Covers the XML pipeline: XMLReader builds a node tree from text, and attribute names and
 * selectors find elements in it. XMLLexer flags malformed markup, and XMLSerializer writes the
 * tree back out and escapes or unescapes entities.
 */
using Xunit;

namespace Welnevio.Tests;

public class XmlTests
{
	const string Svg = "<?xml version=\"1.0\"?>\n<svg xmlns:x=\"u\"><!-- c --><path d=\"M 0 0\" x:id='a'/><g>t &amp; u</g></svg>";

	[Fact]
	public void ReaderBuildsElementsAttributesAndText()
	{
		var doc = new XMLReader().Read( Svg );

		// Index 2 skips the declaration and the newline text that follows it.
		var svg = (XMLElementNode) doc.GetChild( 2 );
		Assert.Equal( XMLNode.NodeType.ProcessingInstruction, doc.GetChild( 0 ).nodeType );
		Assert.Equal( "svg", svg.fullNodeName );
		Assert.Equal( 3, svg.numChildren );
		Assert.Equal( XMLNode.NodeType.Comment, svg.GetChildAt( 0 ).nodeType );

		var path = (XMLElementNode) svg.GetChildAt( 1 );
		Assert.Equal( "M 0 0", SVGAttributeName.d.Get( path ) );
		Assert.Equal( "a", XMLAttributeName.Create( "x:id" ).Get( path ) );
		Assert.Equal( 0, path.numChildren );
		Assert.Equal( "t & u", ( (XMLElementNode) svg.GetChildAt( 2 ) ).GetChildAt( 0 ).nodeValue );
	}

	[Fact]
	public void QueryAndSelectorsFindElements()
	{
		var doc = new XMLReader().Read( Svg );

		Assert.Single( doc.querySelectorAll( SVGElementName.path ) );
		Assert.Equal( "g", XMLQuery.SelectElement( doc, XMLElementSelectors.From( "g" ) ).nodeName );
		Assert.Equal( "path", XMLQuery.SelectElement( doc, XMLAttributeName.Create( "x:id" ) ).nodeName );
		// Nothing matches the bare id attribute, since the path carries the prefixed x:id.
		Assert.Empty( XMLQuery.SelectAllElements( doc, XMLAttributeName.id ) );
	}

	[Fact]
	public void LexerReportsUnclosedTagsAndStrayBrackets()
	{
		var lexer = new XMLLexer();

		lexer.LexToList( "<svg><path d=\"M 0 0\"" );
		Assert.True( lexer.hasError );

		var events = lexer.LexToList( "<a>1 < 2</a>" );
		Assert.True( lexer.hasError );
		// The stray < inside the text sits at offset 5.
		Assert.Equal( 5, events.Find( e => e.isError ).offset );

		lexer.LexToList( "<a b='1'>x</a>" );
		Assert.False( lexer.hasError );
	}

	[Fact]
	public void SerializerIndentsAndEscapes()
	{
		var doc = new XMLReader().Read( "<a x=\"&quot;\"><b>t&lt;</b><script>a&gt;b</script></a>" );

		var serializer = new XMLSerializer();
		var xml = serializer.SerializeXMLNode( doc );

		// Output begins with a newline and indents two spaces per level. The text in b is escaped
		// again, while the script body is written raw with its closing tag on a new line.
		Assert.Equal( "\n  <a x=\"&quot;\">\n    <b>t&lt;</b>\n    <script>a>b\n    </script>\n  </a>", xml );
		Assert.Equal( "a &amp; &lt;b&gt;", XMLSerializer.Escape( "a & <b>" ) );
		Assert.Equal( "a & <b>", XMLSerializer.Unescape( "a &amp; &lt;b&gt;" ) );
		Assert.Equal( xml, serializer.SerializeXMLNode( doc ) );
		// Unescape makes one pass, so &amp;lt; becomes &lt; rather than <.
		Assert.Equal( "&lt;", XMLSerializer.Unescape( "&amp;lt;" ) );
	}
}
