using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Axis-aligned 2D box given by its minimum and maximum corner; edges count as inside.
	/// </summary>
	public class Box2
	{
		public Vector2 min;
		public Vector2 max;

		public Box2( Vector2 min, Vector2 max )
		{
			this.min = min;
			this.max = max;
		}

		public Vector2 size => max - min;

		public static Box2 Create( Vector2 min, Vector2 max )
		{
			return new Box2( min, max );
		}

		/// <summary>
		/// Box of size (w, h) with its minimum corner at (x, y).
		/// </summary>
		public static Box2 With( float w, float h, float x, float y )
		{
			return new Box2( new Vector2( x, y ), new Vector2( x + w, y + h ) );
		}

		public static Box2 FromPoints( List<Vector2> points )
		{
			var min = points[ 0 ];
			var max = points[ 0 ];

			for ( int i = 1; i < points.Count; i++ )
			{
				min = min.Min( points[ i ] );
				max = max.Max( points[ i ] );
			}

			return new Box2( min, max );
		}

		/// <summary>
		/// Grows the size by the given fraction, half of it on each side; 1 doubles the size.
		/// </summary>
		public void GrowRelativeToSize( float amount )
		{
			var grow = size * amount * 0.5f;
			min -= grow;
			max += grow;
		}

		public bool ContainsPoint( Vector2 p )
		{
			return min.X <= p.X && p.X <= max.X && min.Y <= p.Y && p.Y <= max.Y;
		}

		public bool Overlaps( Box2 other )
		{
			return min.X <= other.max.X && other.min.X <= max.X && 
			       min.Y <= other.max.Y && other.min.Y <= max.Y;
		}
	}
}
