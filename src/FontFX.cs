/*
 * Builds a 3D text node by placing one instanced glyph scene per character of the current locale
 * text. Setting either the font or the text triggers `_Update`, which removes existing children
 * and asks `FontFXLayouter` for lines of character groups. It then walks those lines top to
 * bottom, placing each character at its absolute X offset. Loaded glyph scenes are cached per
 * character string, and the cache is dropped whenever the font changes.
 */
using Godot;
using System.Collections.Generic;

using Welnevio;

namespace Welnevio;

[GlobalClass,Tool]
public partial class FontFX : Node3D
{
	FontDefinition _font = null;
	LocaleText _text = null;
	FontFXLayouter _layouter = new FontFXLayouter();
	Transformable<FontGlyph> _layout = null;

	[ExportToolButton("Update")]
	public Callable updateButton => Callable.From(()=> { _Update(); });

	[ExportToolButton("Clear Cache")]
	public Callable clearCacheButton => Callable.From(()=> { ClearCache(); });


	/// <summary>
	/// Maps a character string to its loaded glyph scene, or to null when the font has no glyph for
	/// it.
	/// </summary>
	Dictionary<string,PackedScene> _glyphMap = new Dictionary<string,PackedScene>();

	[Export]
	public FontDefinition font
	{
		set
		{
			_font = value;
			// The cache is dropped before rebuilding so scenes loaded for the previous font are
			// not reused.
			ClearCache();
			_Update();
		}
		get => _font;
	}

	[Export]
	public LocaleText text
	{
		set
		{
			_text = value;
			_Update();
		}
		get => _text;
	}

	void ClearCache()
	{
		_glyphMap = new Dictionary<string,PackedScene>();
	}

	PackedScene GetGlyph( string character )
	{
		// A cached null also counts as a hit, so characters the font lacks are looked up only once
		// per cache lifetime.
		if ( _glyphMap.ContainsKey( character ) )
			return _glyphMap[ character ];

		var glyph = font.GetFontGlyph( character );
		_glyphMap[ character ] = glyph == null ? null : glyph.glyphMesh.LoadScene();

		return _glyphMap[ character ];
	}

	void _Update()
	{
		// With either input unset nothing is rebuilt, and existing children stay in place.
		if ( _font == null || _text == null )
			return;

		Nodes.DestroyChildren( this, false );
		var t = _text.currentValue;
		var lines = _layouter.Layout( t, _font );

		float lineOffset = 0.0f;
		// Each call returns the next line's offset, so line n sits at n times (baseToBottom +
		// baseToTop); with 0.2 and 0.8, lines land at 0, 1, 2.
		lines.ForEach( ( line) => lineOffset = CreateLine( line, lineOffset) );
	}

	float CreateLine( FontFXLine line, float offset )
	{
		line.ComptuteOffsets();

		line.groups.ForEach( ( g)=> CreateGroup( g, offset ) );

		return offset + font.baseToBottom + font.baseToTop;
	}

	void CreateGroup( FontFXGroup group, float offset )
	{
		for ( var i=0; i < group.characters.Length;i++ )
		{
			var glyph = GetGlyph( group.characters[i].ToString() );
			
			if ( glyph != null )
			{
				var inst = glyph.Instantiate<Node3D>();
				// The child count is read before parenting, so the numeric prefix follows creation
				// order, e.g. "0-…", "1-…".
				inst.Name = GetChildCount().ToString() + "-" + Text.MapCharacterToName( group.characters[i] );
				inst.SetParent( this );
				inst.SetLocalX( group.absoluteOffsets[ i ] );
				// Y is negated so later lines stack downward.
				inst.SetLocalY( -offset );
			}
		}
	}

}
