using System.Collections.Generic;

namespace Welnevio
{
	public static class RandomList<T>
	{
		/// <summary>
		/// A shuffled copy of the list (Fisher-Yates); the same seeded random gives the same order.
		/// </summary>
		public static List<T> Randomize( List<T> list, RandomEngine random )
		{
			var result = new List<T>( list );

			for ( int i = result.Count - 1; i > 0; i-- )
			{
				var j = random.IntegerInclusive( 0, i );

				var item = result[ i ];
				result[ i ] = result[ j ];
				result[ j ] = item;
			}

			return result;
		}
	}
}
