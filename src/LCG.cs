using System;

namespace Welnevio
{
	/// <summary>
	/// Linear congruential generator (32 bit state, Numerical Recipes constants). The same seed
	/// gives the same sequence on every platform.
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
			_state = (uint) seed;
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
