namespace Welnevio
{
	/// <summary>
	/// Matchers shared by several lexers, all in the default mode.
	/// </summary>
	public static class LexerMatcherLibrary
	{
		public static readonly LexerMatcher NumberMatcher = new LexerMatcher( "NUMBER", @"(?:\d+(?:\.\d*)?|\.\d+)(?:[eE][+\-]?\d+)?" );
		public static readonly LexerMatcher CwordMatcher = new LexerMatcher( "CWORD", @"[a-zA-Z_]\w*" );
		public static readonly LexerMatcher WhiteSpaceMatcher = new LexerMatcher( "WHITESPACE", @"[^\S\r\n]+" );
		public static readonly LexerMatcher BreakMatcher = new LexerMatcher( "BREAK", @"\r\n|\r|\n" );
	}
}
