using System.Text.RegularExpressions;

namespace Welnevio
{
	/// <summary>
	/// A token rule: a regex tried at the current offset while the lexer is in mode, switching the
	/// lexer to nextMode after a match (null keeps the mode).
	/// </summary>
	public class LexerMatcher
	{
		string _type;
		string _mode;
		string _nextMode;
		Regex _regex;

		public string type { get { return _type; } }
		public string mode { get { return _mode; } }
		public string nextMode { get { return _nextMode; } }

		public LexerMatcher( string type, string pattern, string mode = "", string nextMode = null )
		{
			_type = type;
			_mode = mode;
			_nextMode = nextMode;
			_regex = new Regex( RegexUtility.MakeSourceSticky( pattern ) );
		}

		public bool Matches( LexerEvent e )
		{
			return e.type == _type && e.mode == _mode;
		}

		/// <summary>
		/// Length of the match starting exactly at offset, or -1 when there is none.
		/// </summary>
		public int MatchLength( string source, int offset )
		{
			var match = _regex.Match( source, offset );

			if( ! match.Success )
			{
				return -1;
			}

			return match.Length;
		}

		public Match GetRegexMatches( LexerEvent e )
		{
			return _regex.Match( e.match );
		}
	}
}
