using Godot;
using System;

namespace Welnevio
{
	/// <summary>
	/// A colour as hue (degrees, 0..360), saturation, lightness and alpha (0..1).
	/// </summary>
	public class HSLColor
	{
		public float h;
		public float s;
		public float l;
		public float a;

		public HSLColor( float h, float s, float l, float a )
		{
			this.h = h;
			this.s = s;
			this.l = l;
			this.a = a;
		}

		public static HSLColor FromRGBA( Color c )
		{
			var max = Math.Max( c.R, Math.Max( c.G, c.B ) );
			var min = Math.Min( c.R, Math.Min( c.G, c.B ) );

			var l = ( max + min ) / 2;

			if ( max == min )
			{
				return new HSLColor( 0, 0, l, c.A );
			}

			var d = max - min;
			var s = l > 0.5f ? d / ( 2 - max - min ) : d / ( max + min );

			float h;

			if ( max == c.R )
			{
				h = ( c.G - c.B ) / d + ( c.G < c.B ? 6 : 0 );
			}
			else if ( max == c.G )
			{
				h = ( c.B - c.R ) / d + 2;
			}
			else
			{
				h = ( c.R - c.G ) / d + 4;
			}

			return new HSLColor( h * 60, s, l, c.A );
		}

		public Color ToRGBA()
		{
			var hue = h.Repeat( 360 ) / 60;
			var chroma = ( 1 - Math.Abs( 2 * l - 1 ) ) * s;
			var x = chroma * ( 1 - Math.Abs( hue % 2 - 1 ) );
			var m = l - chroma / 2;

			float r = 0, g = 0, b = 0;

			if ( hue < 1 ) { r = chroma; g = x; }
			else if ( hue < 2 ) { r = x; g = chroma; }
			else if ( hue < 3 ) { g = chroma; b = x; }
			else if ( hue < 4 ) { g = x; b = chroma; }
			else if ( hue < 5 ) { r = x; b = chroma; }
			else { r = chroma; b = x; }

			return new Color( r + m, g + m, b + m, a );
		}

		/// <summary>
		/// Wraps the hue into 0..360 and clamps the other components to 0..1.
		/// </summary>
		public void ClampToLimits()
		{
			h = h.Repeat( 360 );
			s = s.Clamp01();
			l = l.Clamp01();
			a = a.Clamp01();
		}

		/// <summary>
		/// Lerps each component by its own weight ( hue, saturation, lightness, alpha ). The hue
		/// is lerped between the fully saturated colours of both hues in RGB, so it takes the
		/// shorter way round the colour wheel; if that mix has no hue, a's hue stays.
		/// </summary>
		public static HSLColor LerpWithHueInRGB( HSLColor a, HSLColor b, Vector4 weights )
		{
			var hueA = new HSLColor( a.h, 1, 0.5f, 1 ).ToRGBA();
			var hueB = new HSLColor( b.h, 1, 0.5f, 1 ).ToRGBA();
			var hueMix = FromRGBA( ColorX.Lerp( hueA, hueB, weights.X ) );

			var h = hueMix.s == 0 ? a.h : hueMix.h;

			return new HSLColor
			(
				h,
				Mathf.Lerp( a.s, b.s, weights.Y ),
				Mathf.Lerp( a.l, b.l, weights.Z ),
				Mathf.Lerp( a.a, b.a, weights.W )
			);
		}

		public static explicit operator Color( HSLColor hsl )
		{
			return hsl.ToRGBA();
		}

		public static explicit operator HSLColor( Color c )
		{
			return FromRGBA( c );
		}
	}
}
