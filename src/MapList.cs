using System;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// A map from a key to a list of values. A key exists while its list has values.
	/// </summary>
	public class MapList<K, V>
	{
		Dictionary<K, List<V>> _map = new Dictionary<K, List<V>>();

		/// <summary>
		/// The number of keys.
		/// </summary>
		public int Count => _map.Count;

		public IEnumerable<K> Keys => _map.Keys;

		public List<V> this[ K key ] => _map[ key ];

		public void Add( K key, V value )
		{
			if ( ! _map.ContainsKey( key ) )
			{
				_map[ key ] = new List<V>();
			}

			_map[ key ].Add( value );
		}

		public void AddIfNotPresent( K key, V value )
		{
			if ( _map.ContainsKey( key ) && _map[ key ].Contains( value ) )
			{
				return;
			}

			Add( key, value );
		}

		/// <summary>
		/// Removes the value from the key's list and the key once its list is empty. False when
		/// the key did not hold the value.
		/// </summary>
		public bool Remove( K key, V value )
		{
			if ( ! _map.ContainsKey( key ) )
			{
				return false;
			}

			var removed = _map[ key ].Remove( value );

			if ( _map[ key ].Count == 0 )
			{
				_map.Remove( key );
			}

			return removed;
		}

		public void Clear()
		{
			_map.Clear();
		}

		/// <summary>
		/// The first key that matches; default when none does.
		/// </summary>
		public K FindKey( Func<K, bool> predicate )
		{
			foreach ( var key in _map.Keys )
			{
				if ( predicate( key ) )
				{
					return key;
				}
			}

			return default;
		}

		public IEnumerator<KeyValuePair<K, List<V>>> GetEnumerator()
		{
			return _map.GetEnumerator();
		}
	}
}
