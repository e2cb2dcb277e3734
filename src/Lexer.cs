using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Splits a source into events. At each offset the matchers of the current mode are tried and
	/// the longest match wins (the first added on a tie). No match, or an end reached in another
	/// mode than the start mode, ends the list with an error event.
	/// </summary>
	public class Lexer
	{
		List<LexerMatcher> _matchers = new List<LexerMatcher>();
		bool _hasError;

		public bool hasError { get { return _hasError; } }

		public Lexer( params LexerMatcher[] matchers )
		{
			_matchers.AddRange( matchers );
		}

		public List<LexerEvent> LexToList( string source, int offset = 0, string mode = "" )
		{
			var events = new List<LexerEvent>();
			var startMode = mode;
			_hasError = false;

			while( offset < source.Length )
			{
				LexerMatcher best = null;
				var bestLength = 0;

				for( int i = 0; i < _matchers.Count; i++ )
				{
					var matcher = _matchers[ i ];

					if( matcher.mode != mode )
					{
						continue;
					}

					var length = matcher.MatchLength( source, offset );

					if( length > bestLength )
					{
						best = matcher;
						bestLength = length;
					}
				}

				if( best == null )
				{
					return AddError( events, mode, offset );
				}

				events.Add( new LexerEvent( best.type, mode, offset, bestLength ) );
				offset += bestLength;

				if( best.nextMode != null )
				{
					mode = best.nextMode;
				}
			}

			if( mode != startMode )
			{
				return AddError( events, mode, offset );
			}

			events.Add( new LexerEvent( LexerEvent.Done, mode, offset, 0 ) );

			return events;
		}

		List<LexerEvent> AddError( List<LexerEvent> events, string mode, int offset )
		{
			_hasError = true;
			events.Add( new LexerEvent( LexerEvent.Error, mode, offset, 0 ) );
			return events;
		}

		public void GrabMatches( List<LexerEvent> events, string source )
		{
			events.ForEach( e => e.GrabMatch( source ) );
		}
	}
}
