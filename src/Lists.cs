using Godot;
using Godot.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Welnevio
{
	public static class Lists
	{
		public static List<T> From<T>( params T[] items )
		{
			return new List<T>( items );
		}

		/// <summary>
		/// A shallow copy of the list.
		/// </summary>
		public static List<T> From<T>( this List<T> list )
		{
			return new List<T>( list );
		}

		public static List<T> FromEnumerable<T>( IEnumerable enumerable )
		{
			var list = new List<T>();

			foreach ( var item in enumerable )
			{
				list.Add( (T) item );
			}

			return list;
		}

		/// <summary>
		/// One new list with the entries of all lists in order.
		/// </summary>
		public static List<T> FromLists<T>( params List<T>[] lists )
		{
			var list = new List<T>();

			foreach ( var l in lists )
			{
				list.AddRange( l );
			}

			return list;
		}

		public static List<T> CombineAll<T>( params List<T>[] lists )
		{
			return FromLists( lists );
		}

		public static List<T> Concat<T>( this List<T> a, List<T> b )
		{
			return FromLists( a, b );
		}

		/// <summary>
		/// Appends the items; a null items list adds nothing.
		/// </summary>
		public static void Add<T>( this List<T> list, List<T> items )
		{
			if ( items == null )
			{
				return;
			}

			list.AddRange( items );
		}

		public static void AddIfNotPresent<T>( this List<T> list, T item )
		{
			if ( list.Contains( item ) )
			{
				return;
			}

			list.Add( item );
		}

		/// <summary>
		/// Adds every item of other that target does not contain yet.
		/// </summary>
		public static void Union<T>( this List<T> target, List<T> other )
		{
			other.ForEach( o => AddIfNotPresent( target, o ) );
		}

		/// <summary>
		/// Removes the first occurrence of each item.
		/// </summary>
		public static void RemoveRange<T>( this List<T> list, List<T> items )
		{
			items.ForEach( i => list.Remove( i ) );
		}

		/// <summary>
		/// Removes the entries at the given indices, which must be sorted increasingly.
		/// </summary>
		public static void RemoveIncreasingSortedIndices<T>( this List<T> list, List<int> indices )
		{
			for ( int i = indices.Count - 1; i >= 0; i-- )
			{
				list.RemoveAt( indices[ i ] );
			}
		}

		public static T PopLast<T>( this List<T> list )
		{
			var last = list[ list.Count - 1 ];
			list.RemoveAt( list.Count - 1 );
			return last;
		}

		/// <summary>
		/// Swaps the entry at index with the one steps places before it (or the first one).
		/// </summary>
		public static void SwapTowardsBegin<T>( this List<T> list, int index, int steps )
		{
			var other = Math.Max( 0, index - steps );

			var item = list[ index ];
			list[ index ] = list[ other ];
			list[ other ] = item;
		}

		/// <summary>
		/// True when both have the same count and equal entries in the same order.
		/// </summary>
		public static bool AreEntriesEqual<T>( this List<T> a, List<T> b )
		{
			if ( a.Count != b.Count )
			{
				return false;
			}

			for ( int i = 0; i < a.Count; i++ )
			{
				if ( ! EqualityComparer<T>.Default.Equals( a[ i ], b[ i ] ) )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Like Contains, comparing with Equals (for types with value equality).
		/// </summary>
		public static bool ContainsEqual<T>( this List<T> list, T item )
		{
			return list.Exists( e => Equals( e, item ) );
		}

		public static List<T> Filter<T>( this List<T> list, Func<T, bool> predicate )
		{
			var result = new List<T>();

			list.ForEach( e => { if ( predicate( e ) ) { result.Add( e ); } } );

			return result;
		}

		public static List<T> FilterNulls<T>( this List<T> list )
		{
			return Filter( list, e => e != null );
		}

		/// <summary>
		/// The entries that are of type U.
		/// </summary>
		public static List<U> FilterType<T, U>( this List<T> list ) where U : T
		{
			var result = new List<U>();

			list.ForEach( e => { if ( e is U u ) { result.Add( u ); } } );

			return result;
		}

		public static List<U> FilterAndMap<T, U>( this List<T> list, Func<T, int, bool> filter, Func<T, U> map )
		{
			var result = new List<U>();

			for ( int i = 0; i < list.Count; i++ )
			{
				if ( filter( list[ i ], i ) )
				{
					result.Add( map( list[ i ] ) );
				}
			}

			return result;
		}

		public static List<int> CollectIndices<T>( this List<T> list, Func<T, bool> predicate )
		{
			var indices = new List<int>();

			for ( int i = 0; i < list.Count; i++ )
			{
				if ( predicate( list[ i ] ) )
				{
					indices.Add( i );
				}
			}

			return indices;
		}

		public static List<U> Map<T, U>( this List<T> list, Func<T, U> mapper )
		{
			var result = new List<U>( list.Count );

			list.ForEach( e => result.Add( mapper( e ) ) );

			return result;
		}

		public static List<U> Map<T, U>( this List<T> list, Func<T, int, U> mapper )
		{
			var result = new List<U>( list.Count );

			for ( int i = 0; i < list.Count; i++ )
			{
				result.Add( mapper( list[ i ], i ) );
			}

			return result;
		}

		/// <summary>
		/// Maps the array into output (appended) or, when output is null, into a new list.
		/// </summary>
		public static List<U> Map<T, U>( T[] array, Func<T, U> mapper, List<U> output = null )
		{
			output = output ?? new List<U>( array.Length );

			foreach ( var e in array )
			{
				output.Add( mapper( e ) );
			}

			return output;
		}

		/// <summary>
		/// Maps each entry to a list and joins these lists in order.
		/// </summary>
		public static List<U> MultiMap<T, U>( this List<T> list, Func<T, int, List<U>> map )
		{
			var result = new List<U>();

			for ( int i = 0; i < list.Count; i++ )
			{
				result.AddRange( map( list[ i ], i ) );
			}

			return result;
		}

		public static string Join<T>( this List<T> list, string separator )
		{
			var sb = new StringBuilder();

			for ( int i = 0; i < list.Count; i++ )
			{
				if ( i != 0 )
				{
					sb.Append( separator );
				}

				sb.Append( list[ i ] );
			}

			return sb.ToString();
		}

		/// <summary>
		/// Index of the entry with the highest value; -1 for an empty list. Ties keep the first.
		/// </summary>
		public static int IndexOfHighestValue<T>( this List<T> list, Func<T, float> value )
		{
			var index = -1;
			var highest = float.NegativeInfinity;

			for ( int i = 0; i < list.Count; i++ )
			{
				var v = value( list[ i ] );

				if ( index == -1 || v > highest )
				{
					index = i;
					highest = v;
				}
			}

			return index;
		}

		/// <summary>
		/// The entry with the highest value; default for an empty list.
		/// </summary>
		public static T GetWithHighestValue<T>( this List<T> list, Func<T, float> value )
		{
			var index = IndexOfHighestValue( list, value );
			return index == -1 ? default : list[ index ];
		}

		public static Array<T> ToGodotArray<[MustBeVariant] T>( this List<T> list )
		{
			var array = new Array<T>();

			list.ForEach( e => array.Add( e ) );

			return array;
		}
	}
}
