/*
 * Holds a run of characters laid out with one font and scale, exposing its scaled width and
 * per-character offsets; FontFXLine fills in `absoluteOffsets`.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

public class FontFXGroup
{
	public FontDefinition fontDefinition;
	public string characters;
	public float scale = 1.0f;

	float _width = 0.0f;

	public float width 
	{
		get
		{
			// Zero marks "not yet computed", so a group whose true width is 0 asks the font again
			// on every read.
			if ( _width == 0.0f )
				_width = fontDefinition.GetWidth( characters ) * scale;
			 
			return _width;
		}
	}

	public List<float> relativeOffsets
	{
		// Recomputed and rescaled on every read, unlike `width`.
		get => fontDefinition
					.GetOffsets( characters )
					.Map( ( o)=> o * scale );
	}

	public List<float> absoluteOffsets = null;
}
