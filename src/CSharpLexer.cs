namespace Welnevio
{
	/// <summary>
	/// Tokens of C-like code and expressions: comments, strings, numbers, words, operators and
	/// brackets. Any other character is a lex error.
	/// </summary>
	public class CSharpLexer:Lexer
	{
		static readonly LexerMatcher SingleLineComment = new LexerMatcher( "SINGLE_LINE_COMMENT", @"//.*" );
		static readonly LexerMatcher MultiLineComment = new LexerMatcher( "MULTI_LINE_COMMENT", @"/\*[\s\S]*?\*/" );
		static readonly LexerMatcher DoubleQuotedString = new LexerMatcher( "DOUBLE_QUOTED_STRING", @"""(?:[^""\\\r\n]|\\.)*""" );
		static readonly LexerMatcher SingleQuotedString = new LexerMatcher( "SINGLE_QUOTED_STRING", @"'(?:[^'\\\r\n]|\\.)*'" );
		static readonly LexerMatcher Operator = new LexerMatcher( "OPERATOR", @"[+\-*/%=<>!&|^~?:.,;]" );
		static readonly LexerMatcher Bracket = new LexerMatcher( "BRACKET", @"[(){}\[\]]" );

		public CSharpLexer():base
		(
			SingleLineComment,
			MultiLineComment,
			DoubleQuotedString,
			SingleQuotedString,
			LexerMatcherLibrary.NumberMatcher,
			LexerMatcherLibrary.CwordMatcher,
			LexerMatcherLibrary.WhiteSpaceMatcher,
			LexerMatcherLibrary.BreakMatcher,
			Operator,
			Bracket
		)
		{}
	}
}
