using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Splits text into words, runs of spaces and line breaks.
	/// </summary>
	public static class WordLexer
	{
		public static readonly LexerMatcher LineBreak = new LexerMatcher( "LINE_BREAK", @"\r\n|\r|\n" );
		static readonly LexerMatcher Space = new LexerMatcher( "SPACE", @"[^\S\r\n]+" );
		static readonly LexerMatcher Word = new LexerMatcher( "WORD", @"\S+" );

		/// <summary>
		/// Returns the events with their matched text, or null on a lex error.
		/// </summary>
		public static List<LexerEvent> Lex( string text )
		{
			var lexer = new Lexer( LineBreak, Space, Word );
			var events = lexer.LexToList( text );

			if( lexer.hasError )
			{
				return null;
			}

			lexer.GrabMatches( events, text );

			return events;
		}
	}
}
