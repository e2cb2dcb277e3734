using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
	public static class ColorX
	{
		/// <summary>
		/// Linear interpolation of all four channels, unclamped.
		/// </summary>
		public static Color Lerp( Color a, Color b, float t )
		{
			return new Color
			(
				Mathf.Lerp( a.R, b.R, t ),
				Mathf.Lerp( a.G, b.G, t ),
				Mathf.Lerp( a.B, b.B, t ),
				Mathf.Lerp( a.A, b.A, t )
			);
		}

		public static Vector4 ToVector4( this Color c )
		{
			return new Vector4( c.R, c.G, c.B, c.A );
		}

		public static Vector3 ToVector3( this Color c )
		{
			return new Vector3( c.R, c.G, c.B );
		}

		public static Color ToColor( Vector4 v )
		{
			return new Color( v.X, v.Y, v.Z, v.W );
		}

		public static Color FromVector4( Vector4 v )
		{
			return ToColor( v );
		}

		/// <summary>
		/// A colour from values given on a scale of basis (e.g. 0..255 with basis 255). Three
		/// values give an opaque colour.
		/// </summary>
		public static Color From( List<float> values, float basis )
		{
			var a = values.Count > 3 ? values[ 3 ] / basis : 1f;
			return new Color( values[ 0 ] / basis, values[ 1 ] / basis, values[ 2 ] / basis, a );
		}

		public static Color SetAlpha( this Color c, float alpha )
		{
			c.A = alpha;
			return c;
		}

		public static Color Fade( this Color c, float alphaMultiply )
		{
			c.A *= alphaMultiply;
			return c;
		}

		/// <summary>
		/// Raises red, green and blue to the power of gamma; alpha stays.
		/// </summary>
		public static Color Gamma( this Color c, float gamma )
		{
			return new Color( Mathf.Pow( c.R, gamma ), Mathf.Pow( c.G, gamma ), Mathf.Pow( c.B, gamma ), c.A );
		}

		public static Color SRGBtoLinear( this Color c )
		{
			return new Color( c.R.SRGBtoLinear(), c.G.SRGBtoLinear(), c.B.SRGBtoLinear(), c.A );
		}

		public static Color LinearToSRGB( Color c )
		{
			return new Color( c.R.LinearToSRGB(), c.G.LinearToSRGB(), c.B.LinearToSRGB(), c.A );
		}
	}
}
