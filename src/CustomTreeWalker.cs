using System;

namespace Welnevio
{
	/// <summary>
	/// A TreeWalker for trees whose parent and children are given as functions.
	/// </summary>
	public class CustomTreeWalker<N>:TreeWalker<N> where N : class
	{
		Func<N, N> _parent;
		Func<N, int, N> _childAt;
		Func<N, int> _numChildren;

		public CustomTreeWalker( Func<N, N> parent, Func<N, int, N> childAt, Func<N, int> numChildren )
		{
			_parent = parent;
			_childAt = childAt;
			_numChildren = numChildren;
		}

		public override N Parent( N node )
		{
			return _parent( node );
		}

		public override int NumChildren( N node )
		{
			return _numChildren( node );
		}

		public override N ChildAt( N node, int index )
		{
			return _childAt( node, index );
		}

		/// <summary>
		/// The direct child with the highest value; the first one on ties, null without children.
		/// </summary>
		public N GetDirectChildWithHighestValue( N node, Func<N, float> value )
		{
			N best = null;
			var bestValue = float.NegativeInfinity;
			var numChildren = NumChildren( node );

			for ( int i = 0; i < numChildren; i++ )
			{
				var child = ChildAt( node, i );
				var childValue = value( child );

				if ( best == null || childValue > bestValue )
				{
					best = child;
					bestValue = childValue;
				}
			}

			return best;
		}
	}
}
