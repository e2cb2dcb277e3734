// Stand-in for Triangle.NET (namespace TriangleNet.*), written for this project: only the
// members Voronoi2D uses. It computes a real Delaunay triangulation (Bowyer-Watson) and its
// Voronoi dual; it is not the Triangle.NET library.

using System;
using System.Collections.Generic;
using TriangleNet.Geometry;

namespace TriangleNet
{
	/// <summary>
	/// Delaunay triangulation (Bowyer-Watson). Triangles hold vertex indices in counter-clockwise
	/// order; a point equal to an earlier one is left out of the triangulation.
	/// </summary>
	public class Mesh
	{
		internal List<Vertex> vertices;
		internal List<int[]> triangles = new List<int[]>();

		internal double minX, minY, maxX, maxY;

		internal Mesh( List<Vertex> points )
		{
			vertices = new List<Vertex>( points );

			for ( int i = 0; i < vertices.Count; i++ )
			{
				vertices[ i ].id = i;
			}

			if ( vertices.Count > 0 )
			{
				minX = maxX = vertices[ 0 ].x;
				minY = maxY = vertices[ 0 ].y;

				foreach ( var v in vertices )
				{
					minX = Math.Min( minX, v.x ); maxX = Math.Max( maxX, v.x );
					minY = Math.Min( minY, v.y ); maxY = Math.Max( maxY, v.y );
				}
			}

			Triangulate();
		}

		static double Cross( double ax, double ay, double bx, double by, double cx, double cy )
		{
			return ( bx - ax ) * ( cy - ay ) - ( by - ay ) * ( cx - ax );
		}

		static bool InCircumcircle( double[] xs, double[] ys, int[] t, double px, double py )
		{
			var ax = xs[ t[ 0 ] ] - px; var ay = ys[ t[ 0 ] ] - py;
			var bx = xs[ t[ 1 ] ] - px; var by = ys[ t[ 1 ] ] - py;
			var cx = xs[ t[ 2 ] ] - px; var cy = ys[ t[ 2 ] ] - py;

			var det = ( ax * ax + ay * ay ) * ( bx * cy - cx * by ) -
			          ( bx * bx + by * by ) * ( ax * cy - cx * ay ) +
			          ( cx * cx + cy * cy ) * ( ax * by - bx * ay );

			return det > 0;
		}

		void Triangulate()
		{
			var n = vertices.Count;

			if ( n < 3 )
			{
				return;
			}

			// Three extra corner points of a triangle far around all input points.
			var xs = new double[ n + 3 ];
			var ys = new double[ n + 3 ];

			for ( int i = 0; i < n; i++ )
			{
				xs[ i ] = vertices[ i ].x;
				ys[ i ] = vertices[ i ].y;
			}

			var size = Math.Max( Math.Max( maxX - minX, maxY - minY ), 1e-9 );
			var midX = ( minX + maxX ) / 2;
			var midY = ( minY + maxY ) / 2;
			var far = size * 1000;

			xs[ n ] = midX - far;     ys[ n ] = midY - far;
			xs[ n + 1 ] = midX + far; ys[ n + 1 ] = midY - far;
			xs[ n + 2 ] = midX;       ys[ n + 2 ] = midY + far;

			var work = new List<int[]>(){ new int[]{ n, n + 1, n + 2 } };
			var inserted = new HashSet<(double, double)>();

			for ( int p = 0; p < n; p++ )
			{
				var px = xs[ p ];
				var py = ys[ p ];

				if ( ! inserted.Add( ( px, py ) ) )
				{
					continue;
				}

				var bad = work.FindAll( t => InCircumcircle( xs, ys, t, px, py ) );

				// Boundary of the cavity: edges of bad triangles not shared by another bad one.
				var edgeCount = new Dictionary<(int, int), int>();

				foreach ( var t in bad )
				{
					for ( int e = 0; e < 3; e++ )
					{
						var a = t[ e ];
						var b = t[ ( e + 1 ) % 3 ];
						var key = a < b ? ( a, b ) : ( b, a );
						edgeCount[ key ] = edgeCount.TryGetValue( key, out var c ) ? c + 1 : 1;
					}
				}

				work.RemoveAll( t => bad.Contains( t ) );

				foreach ( var t in bad )
				{
					for ( int e = 0; e < 3; e++ )
					{
						var a = t[ e ];
						var b = t[ ( e + 1 ) % 3 ];
						var key = a < b ? ( a, b ) : ( b, a );

						if ( edgeCount[ key ] == 1 )
						{
							work.Add( new int[]{ a, b, p } );
						}
					}
				}
			}

			foreach ( var t in work )
			{
				if ( t[ 0 ] >= n || t[ 1 ] >= n || t[ 2 ] >= n )
				{
					continue;
				}

				var area = Cross( xs[ t[ 0 ] ], ys[ t[ 0 ] ], xs[ t[ 1 ] ], ys[ t[ 1 ] ], xs[ t[ 2 ] ], ys[ t[ 2 ] ] );

				if ( area == 0 )
				{
					continue;
				}

				triangles.Add( area > 0 ? t : new int[]{ t[ 0 ], t[ 2 ], t[ 1 ] } );
			}
		}
	}
}
