using System;

namespace Welnevio
{
	/// <summary>
	/// Linear congruential generator (32 bit state, Numerical Recipes constants). The seed is
	/// mixed before it becomes the state, so seeds on a regular grid do not give first values on a
	/// regular grid. The same seed gives the same sequence on every platform.
	/// </summary>
	public class LCG : SeedableRandomEngine
	{
		int _seed;
		uint _state;

		public LCG()
		{
			SetSeed( 0 );
		}

		public static LCG WithSeed( int seed )
		{
			var lcg = new LCG();
			lcg.SetSeed( seed );
			return lcg;
		}

		public static LCG Randomized()
		{
			return WithSeed( System.Random.Shared.Next() );
		}

		public override void SetSeed( int seed )
		{
			_seed = seed;

			// MurmurHash3's finalizer.
			var h = unchecked( (uint) seed );
			h ^= h >> 16;
			h = unchecked( h * 0x85ebca6bu );
			h ^= h >> 13;
			h = unchecked( h * 0xc2b2ae35u );
			h ^= h >> 16;

			_state = h;
		}

		public int GetSeed()
		{
			return _seed;
		}

		public override float Next()
		{
			_state = unchecked( _state * 1664525u + 1013904223u );

			// The upper 24 bits are the best mixed ones and fit a float exactly.
			return ( _state >> 8 ) / 16777216f;
		}
	}
}
