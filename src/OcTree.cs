using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Octree of items with boxes, in a cube of the given size around the center. An item is kept
	/// in the deepest cell that holds its whole box (items reaching outside the cube stay in the
	/// root), so each item is stored once. T is the item type; D names per-cell data, which no cell
	/// carries yet (callers pass Null).
	/// </summary>
	public class OcTree<T, D>
	{
		class Cell
		{
			public Box3 box;
			public int depth;
			public Cell[] cells;
			public List<(T item, Box3 box)> values = new List<(T item, Box3 box)>();
		}

		Cell _root;
		int _maxDepth;

		public OcTree( Vector3 center, float size, int maxDepth )
		{
			var half = Vector3.One * size / 2f;

			_root = new Cell(){ box = Box3.Create( center - half, center + half ), depth = 0 };
			_maxDepth = maxDepth;
		}

		public void BoxInsert( T item, Box3 box )
		{
			var cell = _root;

			while ( cell.depth < _maxDepth )
			{
				Nest( cell );

				var inner = System.Array.Find( cell.cells, c => Contains( c.box, box ) );

				if ( inner == null )
				{
					break;
				}

				cell = inner;
			}

			cell.values.Add( ( item, box ) );
		}

		/// <summary>
		/// Every item whose box overlaps the given box (edges touching count), each once.
		/// </summary>
		public List<T> GetInsideBox( Box3 box )
		{
			var list = new List<T>();
			var stack = new Stack<Cell>();
			stack.Push( _root );

			while ( stack.Count > 0 )
			{
				var cell = stack.Pop();

				cell.values.ForEach(
					( v ) =>
					{
						if ( Overlaps( v.box, box ) )
						{
							list.Add( v.item );
						}
					}
				);

				if ( cell.cells == null )
				{
					continue;
				}

				foreach ( var c in cell.cells )
				{
					if ( Overlaps( c.box, box ) )
					{
						stack.Push( c );
					}
				}
			}

			return list;
		}

		static void Nest( Cell cell )
		{
			if ( cell.cells != null )
			{
				return;
			}

			cell.cells = new Cell[ 8 ];

			var center = ( cell.box.min + cell.box.max ) / 2f;

			for ( int i = 0; i < 8; i++ )
			{
				var min = new Vector3(
					( i & 1 ) == 0 ? cell.box.min.X : center.X,
					( i & 2 ) == 0 ? cell.box.min.Y : center.Y,
					( i & 4 ) == 0 ? cell.box.min.Z : center.Z
				);

				var max = new Vector3(
					( i & 1 ) == 0 ? center.X : cell.box.max.X,
					( i & 2 ) == 0 ? center.Y : cell.box.max.Y,
					( i & 4 ) == 0 ? center.Z : cell.box.max.Z
				);

				cell.cells[ i ] = new Cell(){ box = Box3.Create( min, max ), depth = cell.depth + 1 };
			}
		}

		static bool Contains( Box3 outer, Box3 inner )
		{
			return outer.ContainsPoint( inner.min ) && outer.ContainsPoint( inner.max );
		}

		static bool Overlaps( Box3 a, Box3 b )
		{
			return a.min.X <= b.max.X && b.min.X <= a.max.X &&
			       a.min.Y <= b.max.Y && b.min.Y <= a.max.Y &&
			       a.min.Z <= b.max.Z && b.min.Z <= a.max.Z;
		}
	}
}
