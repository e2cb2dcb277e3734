/*
 * A single text line as an ordered list of groups, with code to position groups end to end and to
 * greedily split the line by width.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

public class FontFXLine
{
	public List<FontFXGroup> groups = new List<FontFXGroup>();

	public void ComptuteOffsets()
	{
		var offset = 0.0f;

		// The running offset shifts each group's character offsets by the total width of the
		// groups before it; widths 2 and 3 place the third group at 5.
		for ( var i= 0; i < groups.Count;i++ )
		{
			var w = groups[ i ].width;
			groups[ i ].absoluteOffsets = groups[i].relativeOffsets.Map( (o)=> o + offset);
			offset += w;
		}
	}

	public List<FontFXLine> LayoutLineWrapped( float width )
	{
		var lines = new List<FontFXLine>();
		var line = new FontFXLine();
		var lineWidth = 0.0f;

		// Groups are never split; when adding one would exceed `width`, the current line closes
		// and the group starts the next. Width 5 with groups 2, 2, 2 gives [2, 2] and [2].
		groups.ForEach( (g)=>
		{
			var w = g.width;
			if ( lineWidth + w > width )
			{
				lines.Add( line );
				line = new FontFXLine();
				lineWidth = 0.0f;
			}

			line.groups.Add( g );
			lineWidth += w;
		});

		lines.Add( line );

		return lines;
	}
}
