using System;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// A list whose insertions and removals are queued and applied around each iteration, so
	/// they can be requested at any time, also from inside the iteration.
	/// </summary>
	public class QueueList<T>
	{
		List<T> _list = new List<T>();
		List<T> _insertions = new List<T>();
		List<T> _removals = new List<T>();

		public void QueueInsert( T item )
		{
			_insertions.Add( item );
		}

		public void QueueRemoval( T item )
		{
			_removals.Add( item );
		}

		/// <summary>
		/// Applies the queued changes, calls action for every entry, then applies the changes
		/// queued during the iteration.
		/// </summary>
		public void IterateAndResolve( Action<T> action )
		{
			Resolve();

			_list.ForEach( action );

			Resolve();
		}

		void Resolve()
		{
			if ( _insertions.Count > 0 )
			{
				var insertions = _insertions;
				_insertions = new List<T>();
				_list.AddRange( insertions );
			}

			if ( _removals.Count > 0 )
			{
				var removals = _removals;
				_removals = new List<T>();
				removals.ForEach( r => _list.Remove( r ) );
			}
		}
	}
}
