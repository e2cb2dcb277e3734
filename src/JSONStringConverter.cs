/*
 * Converts between text and quoted JSON literals. Write appends to the caller's builder, and Read
 * takes a span that includes both quotes.
 */
using System.Text;

namespace Welnevio
{
	/// <summary>
	/// Writes and reads the quoted, escaped form of JSON strings.
	/// </summary>
	public static class JSONStringConverter
	{
		public static void Write( StringBuilder sb, string value )
		{
			sb.Append( '"' );

			foreach( var c in value )
			{
				switch( c )
				{
					case '"': sb.Append( "\\\"" ); break;
					case '\\': sb.Append( "\\\\" ); break;
					case '\n': sb.Append( "\\n" ); break;
					case '\r': sb.Append( "\\r" ); break;
					case '\t': sb.Append( "\\t" ); break;
					case '\b': sb.Append( "\\b" ); break;
					case '\f': sb.Append( "\\f" ); break;
					default:
						if( c < ' ' )
						{
							sb.Append( "\\u" + ( (int) c ).ToString( "x4" ) );
						}
						else
						{
							sb.Append( c );
						}
						break;
				}
			}

			sb.Append( '"' );
		}

		/// <summary>
		/// The content of the quoted string at offset with the given length (quotes included),
		/// escapes resolved.
		/// </summary>
		public static string Read( string source, int offset, int length )
		{
			var sb = new StringBuilder();
			// end is the closing quote's index, so the loop reads only the content, e.g. offset 0,
			// length 4 for "ab" visits 1..2.
			var end = offset + length - 1;

			for( int i = offset + 1; i < end; i++ )
			{
				var c = source[ i ];

				// A backslash directly before the closing quote has nothing to escape and is kept.
				if( c != '\\' || i + 1 >= end )
				{
					sb.Append( c );
					continue;
				}

				i++;
				c = source[ i ];

				switch( c )
				{
					case 'n': sb.Append( '\n' ); break;
					case 'r': sb.Append( '\r' ); break;
					case 't': sb.Append( '\t' ); break;
					case 'b': sb.Append( '\b' ); break;
					case 'f': sb.Append( '\f' ); break;
					case 'u':
						// Without four digits before the closing quote, the escape is dropped and
						// what follows is read as plain text.
						if( i + 4 < end )
						{
							sb.Append( (char) RegexUtility.ParseHex( source.Substring( i + 1, 4 ) ) );
							i += 4;
						}
						break;
					// Other escaped characters, like quote or backslash, stand for themselves.
					default: sb.Append( c ); break;
				}
			}

			return sb.ToString();
		}
	}
}
