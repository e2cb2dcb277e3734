using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
	public static class MathX
	{
		public static float Clamp01( this float v )
		{
			return Mathf.Clamp( v, 0, 1 );
		}

		/// <summary>
		/// Clamps into 0..1; a NaN value gives nanFallback.
		/// </summary>
		public static float Clamp01( float v, float nanFallback )
		{
			return float.IsNaN( v ) ? nanFallback : Clamp01( v );
		}

		public static float Deg2Rad( this float degrees )
		{
			return degrees * Mathf.Pi / 180f;
		}

		/// <summary>
		/// Wraps into 0..length, also for negative values: -30 with length 360 gives 330.
		/// </summary>
		public static float Repeat( this float value, float length )
		{
			return value - Mathf.Floor( value / length ) * length;
		}

		/// <summary>
		/// Wraps into 0..length-1, also for negative values: -1 with length 8 gives 7.
		/// </summary>
		public static int Repeat( int value, int length )
		{
			var r = value % length;
			return r < 0 ? r + length : r;
		}

		/// <summary>
		/// Signed shortest difference from a to b in degrees, in -180..180.
		/// </summary>
		public static float AngleDelta( float a, float b )
		{
			var delta = Repeat( b - a, 360f );

			if ( delta > 180f )
			{
				delta -= 360f;
			}

			return delta;
		}

		public static float Min( params float[] values )
		{
			var min = values[ 0 ];

			for ( int i = 1; i < values.Length; i++ )
			{
				min = Mathf.Min( min, values[ i ] );
			}

			return min;
		}

		public static float Max( params float[] values )
		{
			var max = values[ 0 ];

			for ( int i = 1; i < values.Length; i++ )
			{
				max = Mathf.Max( max, values[ i ] );
			}

			return max;
		}

		/// <summary>
		/// Where value lies between min and max: min gives 0, max gives 1, unclamped.
		/// </summary>
		public static float Normalize( float value, float min, float max )
		{
			return ( value - min ) / ( max - min );
		}

		public static float NormalizeClamped( float value, float min, float max )
		{
			return Clamp01( Normalize( value, min, max ) );
		}

		/// <summary>
		/// Maps value linearly from inMin..inMax to outMin..outMax, unclamped.
		/// </summary>
		public static float Map( float value, float inMin, float inMax, float outMin, float outMax )
		{
			return Mathf.Lerp( outMin, outMax, Normalize( value, inMin, inMax ) );
		}

		/// <summary>
		/// Maps like Map, with the position between inMin and inMax clamped, so the result stays
		/// between outMin and outMax.
		/// </summary>
		public static float RemapClamped( this float value, float inMin, float inMax, float outMin, float outMax )
		{
			return Mathf.Lerp( outMin, outMax, NormalizeClamped( value, inMin, inMax ) );
		}

		public static Vector2 RadiansToVector2( float radians )
		{
			return new Vector2( Mathf.Cos( radians ), Mathf.Sin( radians ) );
		}

		public static float Vector2ToRadians( Vector2 v )
		{
			return Mathf.Atan2( v.Y, v.X );
		}

		/// <summary>
		/// Smallest power of two that is at least v: 1200 gives 2048.
		/// </summary>
		public static float NextPowerOfTwo( float v )
		{
			var p = 1f;

			while ( p < v )
			{
				p *= 2f;
			}

			return p;
		}

		/// <summary>
		/// Smallest exponent e with 2^e at least v: 5 gives 3.
		/// </summary>
		public static int NextPowerOfTwoExponent( int v )
		{
			var e = 0;

			while ( ( 1 << e ) < v )
			{
				e++;
			}

			return e;
		}

		/// <summary>
		/// Flat index of a 2D index in a grid stored x-major (x * size.Y + y). An index outside the
		/// grid gives -1.
		/// </summary>
		public static int MultiIndexToFlatIndex( Vector2I index, Vector2I size )
		{
			if ( index.X < 0 || index.Y < 0 || index.X >= size.X || index.Y >= size.Y )
			{
				return -1;
			}

			return index.X * size.Y + index.Y;
		}

		public static float SRGBtoLinear( this float value )
		{
			return value <= 0.04045f ? value / 12.92f : Mathf.Pow( ( value + 0.055f ) / 1.055f, 2.4f );
		}

		public static float LinearToSRGB( this float value )
		{
			return value <= 0.0031308f ? value * 12.92f : 1.055f * Mathf.Pow( value, 1f / 2.4f ) - 0.055f;
		}

		/// <summary>
		/// A flat curve at y.
		/// </summary>
		public static Curve Curve( float y )
		{
			return Curve( y, y, 0, 1, 0, 1 );
		}

		/// <summary>
		/// A linear curve from (minX, startY) to (maxX, endY), where startY and endY are relative
		/// positions between minValue and maxValue: Curve( 0, 360 ) goes from 0 to 360.
		/// minValue may be larger than maxValue for a falling curve.
		/// </summary>
		public static Curve Curve( float minValue, float maxValue, float minX = 0, float maxX = 1, float startY = 0, float endY = 1 )
		{
			var curve = new Curve();

			var low = Mathf.Min( minValue, maxValue );
			var high = Mathf.Max( minValue, maxValue );

			if ( high - low < 0.01f )
			{
				high = low + 1;
			}

			SetRanges( curve, low, high, Mathf.Min( minX, maxX ), Mathf.Max( minX, maxX ) );

			var start = Mathf.Lerp( minValue, maxValue, startY );
			var end = Mathf.Lerp( minValue, maxValue, endY );
			var tangent = maxX == minX ? 0 : ( end - start ) / ( maxX - minX );

			curve.AddPoint( new Vector2( minX, start ), 0, tangent, Godot.Curve.TangentMode.Linear, Godot.Curve.TangentMode.Linear );
			curve.AddPoint( new Vector2( maxX, end ), tangent, 0, Godot.Curve.TangentMode.Linear, Godot.Curve.TangentMode.Linear );

			return curve;
		}

		/// <summary>
		/// A linear curve through the given values, spaced evenly over 0..1.
		/// </summary>
		public static Curve CurveFromPoints( params float[] points )
		{
			var curve = new Curve();

			var low = Min( points );
			var high = Max( points );

			if ( high - low < 0.01f )
			{
				high = low + 1;
			}

			SetRanges( curve, low, high, 0, 1 );

			var step = points.Length > 1 ? 1f / ( points.Length - 1 ) : 1f;

			for ( int i = 0; i < points.Length; i++ )
			{
				var leftTangent = i > 0 ? ( points[ i ] - points[ i - 1 ] ) / step : 0;
				var rightTangent = i < points.Length - 1 ? ( points[ i + 1 ] - points[ i ] ) / step : 0;

				curve.AddPoint( new Vector2( i * step, points[ i ] ), leftTangent, rightTangent, Godot.Curve.TangentMode.Linear, Godot.Curve.TangentMode.Linear );
			}

			return curve;
		}

		static void SetRanges( Curve curve, float minValue, float maxValue, float minX, float maxX )
		{
			// Godot keeps min below max on every set, so max is set on both sides of min.
			curve.MaxValue = maxValue;
			curve.MinValue = minValue;
			curve.MaxValue = maxValue;

			curve.MaxDomain = maxX;
			curve.MinDomain = minX;
			curve.MaxDomain = maxX;
		}

		/// <summary>
		/// The curve sampled at numSamples evenly spaced positions over its domain.
		/// </summary>
		public static List<float> GetCurveWeights( Curve curve, int numSamples )
		{
			var weights = new List<float>();

			for ( int i = 0; i < numSamples; i++ )
			{
				var t = numSamples > 1 ? i / (float)( numSamples - 1 ) : 0;
				weights.Add( curve.Sample( Mathf.Lerp( curve.MinDomain, curve.MaxDomain, t ) ) );
			}

			return weights;
		}

		public static float CurveAverage( Curve curve, int numSamples )
		{
			var weights = GetCurveWeights( curve, numSamples );
			var sum = 0f;

			weights.ForEach( w => sum += w );

			return sum / weights.Count;
		}

		public static float CurveMaximum( Curve curve, int numSamples )
		{
			return Max( GetCurveWeights( curve, numSamples ).ToArray() );
		}
	}
}
