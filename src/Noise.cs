using Godot;
using System;

namespace Welnevio
{
	/// <summary>
	/// Static Perlin noise (Ken Perlin's improved noise) on a fixed permutation, so the same
	/// position always gives the same value. Values are in 0..1, the polar ones in -1..1.
	/// </summary>
	public static class Noise
	{
		static readonly int[] _permutation = CreatePermutation();

		/// <summary>
		/// Sample shifts for the second and third component of Perlin3.
		/// </summary>
		static readonly Vector3 _shiftY = new Vector3( 31.416f, -47.853f, 12.793f );
		static readonly Vector3 _shiftZ = new Vector3( -73.129f, 21.558f, -58.247f );

		static int[] CreatePermutation()
		{
			var values = new int[ 256 ];

			for ( int i = 0; i < 256; i++ )
			{
				values[ i ] = i;
			}

			var random = LCG.WithSeed( 1712 );

			for ( int i = 255; i > 0; i-- )
			{
				var j = random.IntegerInclusive( 0, i );
				var v = values[ i ];
				values[ i ] = values[ j ];
				values[ j ] = v;
			}

			var permutation = new int[ 512 ];

			for ( int i = 0; i < 512; i++ )
			{
				permutation[ i ] = values[ i & 255 ];
			}

			return permutation;
		}

		/// <summary>
		/// A seed that depends only on the position.
		/// </summary>
		public static int CreateSeed( Vector3 position )
		{
			unchecked
			{
				var hash = BitConverter.SingleToInt32Bits( position.X ) * 73856093;
				hash ^= BitConverter.SingleToInt32Bits( position.Y ) * 19349663;
				hash ^= BitConverter.SingleToInt32Bits( position.Z ) * 83492791;
				return hash;
			}
		}

		public static float Perlin( Vector3 position )
		{
			var value = ( SignedPerlin( position.X, position.Y, position.Z ) + 1 ) / 2;
			return Mathf.Clamp( value, 0, 1 );
		}

		public static float Perlin( Vector2 position )
		{
			return Perlin( new Vector3( position.X, position.Y, 0 ) );
		}

		/// <summary>
		/// 2D noise over the X and Z components.
		/// </summary>
		public static float PerlinXZ( Vector3 position )
		{
			return Perlin( new Vector2( position.X, position.Z ) );
		}

		/// <summary>
		/// Three independent noise values (0..1) at ( position + offset ) * scale; a zero scale
		/// counts as one.
		/// </summary>
		public static Vector3 Perlin3( Vector3 position, Vector3 offset = default( Vector3 ), Vector3 scale = default( Vector3 ) )
		{
			if ( scale == Vector3.Zero )
			{
				scale = Vector3.One;
			}

			var p = ( position + offset ) * scale;

			return new Vector3( Perlin( p ), Perlin( p + _shiftY ), Perlin( p + _shiftZ ) );
		}

		/// <summary>
		/// Perlin3 mapped to -1..1.
		/// </summary>
		public static Vector3 PerlinPolar3( Vector3 position )
		{
			return Perlin3( position ) * 2 - Vector3.One;
		}

		static float SignedPerlin( float x, float y, float z )
		{
			var fx = Mathf.Floor( x );
			var fy = Mathf.Floor( y );
			var fz = Mathf.Floor( z );

			var X = (int) ( (long) fx & 255 );
			var Y = (int) ( (long) fy & 255 );
			var Z = (int) ( (long) fz & 255 );

			x -= fx;
			y -= fy;
			z -= fz;

			var u = Fade( x );
			var v = Fade( y );
			var w = Fade( z );

			var p = _permutation;

			var A = p[ X ] + Y;
			var AA = p[ A ] + Z;
			var AB = p[ A + 1 ] + Z;
			var B = p[ X + 1 ] + Y;
			var BA = p[ B ] + Z;
			var BB = p[ B + 1 ] + Z;

			return Lerp( w,
				Lerp( v,
					Lerp( u, Gradient( p[ AA ], x, y, z ), Gradient( p[ BA ], x - 1, y, z ) ),
					Lerp( u, Gradient( p[ AB ], x, y - 1, z ), Gradient( p[ BB ], x - 1, y - 1, z ) ) ),
				Lerp( v,
					Lerp( u, Gradient( p[ AA + 1 ], x, y, z - 1 ), Gradient( p[ BA + 1 ], x - 1, y, z - 1 ) ),
					Lerp( u, Gradient( p[ AB + 1 ], x, y - 1, z - 1 ), Gradient( p[ BB + 1 ], x - 1, y - 1, z - 1 ) ) ) );
		}

		static float Fade( float t )
		{
			return t * t * t * ( t * ( t * 6 - 15 ) + 10 );
		}

		static float Lerp( float t, float a, float b )
		{
			return a + t * ( b - a );
		}

		static float Gradient( int hash, float x, float y, float z )
		{
			var h = hash & 15;
			var u = h < 8 ? x : y;
			var v = h < 4 ? y : ( h == 12 || h == 14 ? x : z );

			return ( ( h & 1 ) == 0 ? u : -u ) + ( ( h & 2 ) == 0 ? v : -v );
		}
	}
}
