using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Welnevio
{
	/// <summary>
	/// Maps character offsets of a text to its lines.
	/// </summary>
	public class TextLinesMapper
	{
		List<TextLine> lines = new List<TextLine>();

		public void Map( string text )
		{
			lines.Clear();
			var offset = 0;

			foreach( Match m in Regex.Matches( text, @"\r\n|\r|\n" ) )
			{
				lines.Add( new TextLine(){ contentOffset = offset, contentLength = m.Index - offset } );
				offset = m.Index + m.Length;
			}

			lines.Add( new TextLine(){ contentOffset = offset, contentLength = text.Length - offset } );
		}

		/// <summary>
		/// The line holding offset; an offset on a line break belongs to the line the break ends.
		/// </summary>
		public TextLine GetLine( int offset )
		{
			for( int i = lines.Count - 1; i > 0; i-- )
			{
				if( lines[ i ].contentOffset <= offset )
				{
					return lines[ i ];
				}
			}

			return lines[ 0 ];
		}
	}
}
