/*
 * Token matchers for XML markup. The default mode reads comments, processing instructions, <!
 * declarations, start and end tags, whitespace, line breaks and text. A start tag enters the
 * Inside_Start_Tag mode, which reads whitespace, attribute names, "=" and quoted values until "/>"
 * or ">" returns to the default mode "".
 */
namespace Welnevio
{
	/// <summary>
	/// Tokens of XML markup. A start tag switches to the Inside_Start_Tag mode, where attributes
	/// are read until "&gt;" or "/&gt;" switches back.
	/// </summary>
	public class XMLLexer:Lexer
	{
		public static readonly string Inside_Start_Tag = "Inside_Start_Tag";

		/// <summary>
		/// A name starts with a letter or underscore, followed by word characters, hyphens or dots.
		/// </summary>
		const string Name = @"[A-Za-z_][\w\-\.]*";

		/// <summary>
		/// The lazy match stops at the first "--&gt;", so two comments in a row stay separate
		/// tokens.
		/// </summary>
		public static readonly LexerMatcher XMLComment = new LexerMatcher( "XML_COMMENT", @"<!--[\s\S]*?-->" );
		public static readonly LexerMatcher XMLProcessingInstruction = new LexerMatcher( "XML_PROCESSING_INSTRUCTION", @"<\?[\s\S]*?\?>" );
		public static readonly LexerMatcher XMLInstruction = new LexerMatcher( "XML_INSTRUCTION", @"<![^>]*>" );
		/// <summary>
		/// The groups capture the optional prefix and the local name, so "&lt;svg:rect" gives "svg"
		/// and "rect".
		/// </summary>
		public static readonly LexerMatcher XMLStartTag = new LexerMatcher( "XML_START_TAG", @"<(?:(" + Name + "):)?(" + Name + ")", "", Inside_Start_Tag );
		/// <summary>
		/// Whitespace is allowed between the name and "&gt;", as in "&lt;/item &gt;".
		/// </summary>
		public static readonly LexerMatcher XMLEndTag = new LexerMatcher( "XML_END_TAG", @"</(?:" + Name + ":)?" + Name + @"\s*>" );
		/// <summary>
		/// Any run of characters up to the next "&lt;", so entity references stay unresolved in the
		/// text.
		/// </summary>
		public static readonly LexerMatcher XMLText = new LexerMatcher( "XML_TEXT", @"[^<]+" );

		static readonly LexerMatcher InsideStartTag_WhiteSpace = new LexerMatcher( "XML_INSIDE_START_TAG_WHITESPACE", @"\s+", Inside_Start_Tag );
		public static readonly LexerMatcher XMLAttributeName = new LexerMatcher( "XML_ATTRIBUTE_NAME", @"(?:(" + Name + "):)?(" + Name + ")", Inside_Start_Tag );
		public static readonly LexerMatcher XMLAttributeAssignment = new LexerMatcher( "XML_ATTRIBUTE_ASSIGNMENT", @"=", Inside_Start_Tag );
		/// <summary>
		/// The match keeps its surrounding quotes.
		/// </summary>
		public static readonly LexerMatcher InsideStartTag_DoubleQuotedStringMatcher = new LexerMatcher( "XML_DOUBLE_QUOTED_STRING", @"""[^""]*""", Inside_Start_Tag );
		public static readonly LexerMatcher InsideStartTag_SingleQuotedStringMatcher = new LexerMatcher( "XML_SINGLE_QUOTED_STRING", @"'[^']*'", Inside_Start_Tag );
		/// <summary>
		/// Ends a self-closing element such as "&lt;br/&gt;" and returns to the default mode.
		/// </summary>
		public static readonly LexerMatcher XMLStartTagClosingElement = new LexerMatcher( "XML_START_TAG_CLOSING_ELEMENT", @"/>", Inside_Start_Tag, "" );
		/// <summary>
		/// Ends the start tag but leaves the element open for its children.
		/// </summary>
		public static readonly LexerMatcher XMLStartTagClosingTag = new LexerMatcher( "XML_START_TAG_CLOSING_TAG", @">", Inside_Start_Tag, "" );

		public XMLLexer():base
		(
			XMLComment,
			XMLProcessingInstruction,
			XMLInstruction,
			XMLStartTag,
			XMLEndTag,
			LexerMatcherLibrary.WhiteSpaceMatcher,
			LexerMatcherLibrary.BreakMatcher,
			XMLText,
			InsideStartTag_WhiteSpace,
			XMLAttributeName,
			XMLAttributeAssignment,
			InsideStartTag_DoubleQuotedStringMatcher,
			InsideStartTag_SingleQuotedStringMatcher,
			XMLStartTagClosingElement,
			XMLStartTagClosingTag
		)
		{}
	}
}
