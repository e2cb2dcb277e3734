/*
 * Splits SVG path data text into commands, each with its letter and numeric parameters.
 * ParseCommands stops at a command letter, FindEnd locates the character before the next letter,
 * and ReadParameters splits the text between them on spaces and commas into floats. Problems are
 * written to the messages list. Parse returns null if any message is an error, and GetMessages
 * runs the same parse only to return the messages.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Welnevio
{
	public class SVGPathParser
	{
		/// <summary>
		/// The letters are lower case. Input characters are lowered before lookup, so upper-case
		/// commands match too.
		/// </summary>
		public static readonly string SVGPathCommands = "mlhvcsqtaz";

		List<SVGPathCommand> commands = new List<SVGPathCommand>();

		List<Message> messages = new List<Message>();

		public static List<SVGPathCommand> Parse( string d )
		{
			var parser = new SVGPathParser();
			var commands = parser.ParseCommands( d );

			if( Messages.HasError( parser.messages ) )
			{
				return null;
			}

			return commands;
		}

		public static List<Message> GetMessages( string d )
		{
			var parser = new SVGPathParser();
			parser.ParseCommands( d );

			return parser.messages;
		}

		public List<SVGPathCommand> ParseCommands( string d )
		{
			// Each pass starts at a command letter. After a command is processed, i is set to its
			// last parameter character, and the loop increment then lands on the next letter.
			for( var i = 0; i < d.Length; i++)
			{
				var c = d[ i ];

				if( c == ' ')
				{
					continue;
				}

				var value = c.ToString();

				var commandString = value.ToLower();
				var foundCommand = SVGPathCommands.IndexOf( commandString );

				// Any character other than a space in a command position stops parsing. For
				// example, data that begins with a digit fails at index 0.
				if( foundCommand == -1 )
				{
					Messages.Error( messages, "Unknown command at '" + i + "'. Found " + c );
					return null;
				}

				var nextOffset = ProcessCommand( d, i );

				if( nextOffset == -1 || Messages.HasError( messages ) )
				{
					Messages.Error( messages, "Command couldn't be processed at '" + i + "'. Processed " + c );
					return null;
				}

				i = nextOffset;
			}

			return commands;
		}

		private int ProcessCommand( string d, int offset )
		{
			var newOffset = FindEnd( d, offset + 1);

			var command = new SVGPathCommand();

			command.type = d[offset] + "";
			// pathIndex is the command's position in the command list.
			command.pathIndex = commands.Count;
			ReadParameters( command, d, offset + 1 , newOffset );

			commands.Add( command );

			return newOffset;
		}

		/// <summary>
		/// Returns the index of the last character before the next command letter, or the last
		/// index of the string. The letter e is not in the command set, so exponents stay inside a
		/// parameter run.
		/// </summary>
		private int FindEnd( string d, int offset )
		{
			for( var i = offset; i < d.Length; i++ )
			{
				var c = d[ i ];

				var value = c+"";

				var commandString = value.ToLower();
				var foundCommand = SVGPathCommands.IndexOf( commandString );

				if( foundCommand != -1 )
				{
					return i - 1;
				}
			}

			return d.Length - 1;
		}

		private void ReadParameters( SVGPathCommand command, string d, int start, int end )
		{
			// For "M10,20 30 40", the text after the letter is "10,20 30 40", which yields 10, 20,
			// 30 and 40.
			var p = d.Substring( start, end + 1 - start ).Trim();

			var re = new Regex(" |,");
			
			RegexUtility.Split( p, " |,").ForEach( s =>
			{
				var v = RegexUtility.ParseFloat( s.Trim() ); 
				command.paramaters.Add( v );
			});
		}

		/// <summary>
		/// Walks characters one by one. A minus sign negates the next number, and the lexer's
		/// number matcher measures each number's length. It records an error and stops if no number
		/// matches or if a match runs past end.
		/// </summary>
		private void ReadParametersOld( SVGPathCommand command, string d, int start, int end )
		{
			var lexerMatcher = LexerMatcherLibrary.NumberMatcher; 

			var offset = start;
			var negative = false;

			while( offset < end )
			{
				if( d[ offset ] == ' ' || d[ offset ] == ',' )
				{
					offset ++;
					negative = false;
				}
				else if( d[ offset ] == '-')
				{
					offset ++;
					negative = true;
				}
				else
				{				
					var numberLength = lexerMatcher.MatchLength( d, offset );

					if( numberLength == -1 )
					{
						Messages.Error( messages, "Found no number. Offset:" + offset + " Start: "+ start + " End: "+ end + " Part: '"+ d.Substring( start, (end - start)) + "'" );
						return;
					}

					var matchEnd = offset + numberLength;

					if( matchEnd > end )
					{
						Messages.Error( messages, "Number parsing exceeded expected end. Offset:" + offset + " Start: "+ start + " End: "+ end + " Match End: " + matchEnd +" Part: '"+ d.Substring( start, (end - start)) + "'" );
						return;
					}


					var value = RegexUtility.ParseFloat( d.Substring( offset, numberLength ) );

					if( negative )
					{
						value = -value;
					}


					offset += numberLength;

					command.paramaters.Add( value );
					
					negative = false;
				}			
			}

		}
	}
}
