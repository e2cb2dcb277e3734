using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// A map with two keys: map[ a ][ b ] is the value set for a and b.
	/// </summary>
	public class MultiMap<K1, K2, V>
	{
		Dictionary<K1, Dictionary<K2, V>> _map = new Dictionary<K1, Dictionary<K2, V>>();

		public Dictionary<K2, V> this[ K1 key ] => _map[ key ];

		public bool Has( K1 a, K2 b )
		{
			return _map.ContainsKey( a ) && _map[ a ].ContainsKey( b );
		}

		public void Set( K1 a, K2 b, V value )
		{
			if ( ! _map.ContainsKey( a ) )
			{
				_map[ a ] = new Dictionary<K2, V>();
			}

			_map[ a ][ b ] = value;
		}
	}
}
