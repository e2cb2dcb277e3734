/*
 * Tests whether a point lies in any of several convex polygons, checking them in order until one
 * contains it.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Area made of convex polygons, e.g. a concave outline split into convex parts.
	/// </summary>
	public class Convex2Group
	{
		public List<Vector2[]> polygons = new List<Vector2[]>();

		static bool ConvexContains( Vector2[] polygon, Vector2 p )
		{
			var sign = 0;

			for ( int i = 0; i < polygon.Length; i++ )
			{
				var a = polygon[ i ];
				var b = polygon[ ( i + 1 ) % polygon.Length ];
				// The sign of this cross product tells which side of edge a to b the point is on.
				// Inside a convex polygon, every edge gives the same sign, whichever way the
				// polygon winds.
				var side = ( b - a ).Cross( p - a );

				// A point on an edge's line counts as inside.
				if ( side == 0 )
				{
					continue;
				}

				var s = side > 0 ? 1 : -1;

				if ( sign != 0 && s != sign )
				{
					return false;
				}

				sign = s;
			}

			// Fewer than three vertices enclose no area.
			return polygon.Length >= 3;
		}

		public bool ContainsPoint( Vector2 p )
		{
			return polygons.Exists( polygon => ConvexContains( polygon, p ) );
		}
	}
}
