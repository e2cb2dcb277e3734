/*
 * Turns a string into lines of character groups: lexer tokens become groups, line-break tokens
 * start new lines, and each line is then wrapped to `maxWidth`.
 */
using Godot;
using Godot.Collections;
using System.Collections.Generic;

namespace Welnevio;

public class FontFXLayouter
{
	/// <summary>
	/// The large default `maxWidth` means lines are normally split only at explicit breaks.
	/// </summary>
	public List<FontFXLine> Layout( string text, FontDefinition font, float maxWidth = 10000000.0f )
	{
		var lines = new List<FontFXLine>();
		var events = WordLexer.Lex( text );

		if ( events == null )
			return null;

		var line = new FontFXLine();

		events.ForEach( ( l ) =>
		{
			// Events flagged done produce no group.
			if ( l.isDone )
			 return;

			if ( l.Is( WordLexer.LineBreak ) )
			{
				lines.Add( line );
				line = new FontFXLine();
				return;
			}

			var g = new FontFXGroup();
			g.fontDefinition = font;
			g.characters = l.match;

			line.groups.Add( g );
		});

		// The last line is always added, even when it holds no groups.
		lines.Add( line );
		
		// Each line is replaced by the lines `LayoutLineWrapped` splits it into, in order.
		lines = lines.MultiMap( (c, index ) => c.LayoutLineWrapped( maxWidth ) );

		return lines;
	}
}
