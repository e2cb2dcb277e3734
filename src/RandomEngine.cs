using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Base of the random number sources. Subclasses give Next(), a value in 0..1 (1 excluded);
	/// every other draw is built from it.
	/// </summary>
	public abstract class RandomEngine
	{
		public abstract float Next();

		/// <summary>
		/// r itself, or a randomly seeded engine when r is null.
		/// </summary>
		public static RandomEngine CreateIfNull( RandomEngine r )
		{
			return r ?? LCG.Randomized();
		}

		public float Range( float min, float max )
		{
			return min + ( max - min ) * Next();
		}

		/// <summary>
		/// A value between -value and value.
		/// </summary>
		public float Polar( float value )
		{
			return Range( -value, value );
		}

		/// <summary>
		/// Each component drawn on its own between the components of a and b.
		/// </summary>
		public Vector3 IndividualBetween( Vector3 a, Vector3 b )
		{
			var x = Range( a.X, b.X );
			var y = Range( a.Y, b.Y );
			var z = Range( a.Z, b.Z );

			return new Vector3( x, y, z );
		}

		public bool FlipCoin()
		{
			return Next() < 0.5f;
		}

		/// <summary>
		/// An integer from 0 to max - 1.
		/// </summary>
		public int IntegerExclusive( int max )
		{
			return Math.Min( max - 1, (int) Math.Floor( Next() * max ) );
		}

		/// <summary>
		/// An integer from min to max, both included.
		/// </summary>
		public int IntegerInclusive( int min, int max )
		{
			return min + IntegerExclusive( max - min + 1 );
		}

		/// <summary>
		/// A random entry with index between start and end (both included); end -1 means the last
		/// entry.
		/// </summary>
		public T From<T>( List<T> list, int start = 0, int end = -1 )
		{
			if ( end == -1 )
			{
				end = list.Count - 1;
			}

			return list[ IntegerInclusive( start, end ) ];
		}

		/// <summary>
		/// An index picked with a probability proportional to its weight: weights 1, 3 pick index 1
		/// three times as often as index 0.
		/// </summary>
		public int IndexFromUnnormalizedWeights( List<float> weights )
		{
			var sum = 0f;
			weights.ForEach( w => sum += w );

			var value = Next() * sum;
			var last = -1;

			for ( int i = 0; i < weights.Count; i++ )
			{
				if ( weights[ i ] <= 0 )
				{
					continue;
				}

				last = i;

				if ( value < weights[ i ] )
				{
					return i;
				}

				value -= weights[ i ];
			}

			return last == -1 ? IntegerExclusive( weights.Count ) : last;
		}

		/// <summary>
		/// The curve sampled at a random position between min and max.
		/// </summary>
		public float Sample( Curve curve, float min = 0, float max = 1 )
		{
			return curve.Sample( Range( min, max ) );
		}

		/// <summary>
		/// A random position (0..1) along the curve, picked with the curve's values as weights
		/// over numSamples evenly spaced positions.
		/// </summary>
		public float SelectCurveWeights( Curve curve, int numSamples )
		{
			var index = IndexFromUnnormalizedWeights( MathX.GetCurveWeights( curve, numSamples ) );
			return numSamples > 1 ? index / (float) ( numSamples - 1 ) : 0;
		}

		/// <summary>
		/// A point evenly distributed inside a sphere of the radius around the origin.
		/// </summary>
		public Vector3 InSphere( float radius )
		{
			Vector3 p;

			do
			{
				p = new Vector3( Polar( 1 ), Polar( 1 ), Polar( 1 ) );
			}
			while ( p.LengthSquared() > 1 );

			return p * radius;
		}
	}
}
