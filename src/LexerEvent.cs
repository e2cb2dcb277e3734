namespace Welnevio
{
	/// <summary>
	/// One token found by a Lexer: its matcher type, the mode it was found in and its span in the
	/// source. The matched text is filled in by Lexer.GrabMatches.
	/// </summary>
	public class LexerEvent
	{
		public static readonly string Done = "DONE";
		public static readonly string Error = "ERROR";

		string _type;
		string _mode;
		int _offset;
		int _length;

		public string type { get { return _type; } }
		public string mode { get { return _mode; } }
		public int offset { get { return _offset; } }
		public string match;

		public bool isDone { get { return _type == Done; } }
		public bool isError { get { return _type == Error; } }

		public LexerEvent( string type, string mode, int offset, int length )
		{
			_type = type;
			_mode = mode;
			_offset = offset;
			_length = length;
		}

		public void GrabMatch( string source )
		{
			if( isDone || isError )
			{
				return;
			}

			match = source.Substring( _offset, _length );
		}

		public bool Is( LexerMatcher matcher )
		{
			return matcher.Matches( this );
		}
	}
}
