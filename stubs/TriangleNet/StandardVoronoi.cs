// Stand-in for Triangle.NET (namespace TriangleNet.*), written for this project: only the
// members Voronoi2D uses. It computes a real Delaunay triangulation (Bowyer-Watson) and its
// Voronoi dual; it is not the Triangle.NET library.

using System;
using System.Collections.Generic;
using TriangleNet.Geometry;
using TriangleNet.Topology.DCEL;

namespace TriangleNet.Voronoi
{
	/// <summary>
	/// Voronoi diagram dual to a Delaunay mesh, one face per input vertex (Faces[i] belongs to
	/// vertex id i). Voronoi vertex ids: the circumcentre of triangle t has id t; after them come
	/// the ends of the rays of hull edges. A ray starting inside the bounding box of the input
	/// points ends on that box, else (and where it starts on the box) it is as long as its hull
	/// edge, so that no ray end lies on its start. Cells are walked
	/// counter-clockwise; cells of hull vertices are open chains from one ray end to the other.
	/// </summary>
	public class StandardVoronoi
	{
		public List<Face> Faces { get; } = new List<Face>();

		List<Point> _vertices = new List<Point>();
		int _edgeCount = 0;

		public StandardVoronoi( Mesh mesh )
		{
			var triangles = mesh.triangles;
			var points = mesh.vertices;

			for ( int t = 0; t < triangles.Count; t++ )
			{
				var center = Circumcenter( points[ triangles[ t ][ 0 ] ], points[ triangles[ t ][ 1 ] ], points[ triangles[ t ][ 2 ] ] );
				center.id = t;
				_vertices.Add( center );
			}

			// Around every vertex v: for each triangle (v, a, b), b follows a counter-clockwise.
			var successors = new Dictionary<int, int>[ points.Count ];
			var successorTriangle = new Dictionary<(int, int), int>();

			for ( int i = 0; i < points.Count; i++ )
			{
				successors[ i ] = new Dictionary<int, int>();
			}

			for ( int t = 0; t < triangles.Count; t++ )
			{
				for ( int k = 0; k < 3; k++ )
				{
					var v = triangles[ t ][ k ];
					var a = triangles[ t ][ ( k + 1 ) % 3 ];
					var b = triangles[ t ][ ( k + 2 ) % 3 ];

					successors[ v ][ a ] = b;
					successorTriangle[ ( v, a ) ] = t;
				}
			}

			var rays = new Dictionary<(int, int), Point>();
			var halfEdges = new Dictionary<(int, int), HalfEdge>();

			for ( int v = 0; v < points.Count; v++ )
			{
				var face = new Face( points[ v ] );
				Faces.Add( face );

				var next = successors[ v ];

				if ( next.Count == 0 )
				{
					continue;
				}

				// A hull vertex starts at the neighbour nothing leads to; an inner one anywhere.
				var predecessors = new HashSet<int>( next.Values );
				var start = -1;

				foreach ( var a in next.Keys )
				{
					if ( ! predecessors.Contains( a ) )
					{
						start = a;
						break;
					}
				}

				var closed = start == -1;

				if ( closed )
				{
					start = new List<int>( next.Keys )[ 0 ];
				}

				// Neighbours and triangles in counter-clockwise order around v.
				var neighbours = new List<int>(){ start };
				var cellTriangles = new List<int>();
				var current = start;

				while ( next.ContainsKey( current ) && cellTriangles.Count < next.Count )
				{
					cellTriangles.Add( successorTriangle[ ( v, current ) ] );
					current = next[ current ];

					if ( current == start )
					{
						break;
					}

					neighbours.Add( current );
				}

				var loop = new List<(Point origin, int neighbour)>();

				if ( closed )
				{
					// The edge leaving triangle i towards triangle i+1 crosses the Delaunay edge
					// to neighbour i+1.
					for ( int i = 0; i < cellTriangles.Count; i++ )
					{
						loop.Add( ( _vertices[ cellTriangles[ i ] ], neighbours[ ( i + 1 ) % neighbours.Count ] ) );
					}
				}
				else
				{
					var first = neighbours[ 0 ];
					var last = neighbours[ neighbours.Count - 1 ];

					loop.Add( ( GetRay( rays, points, v, first, triangles[ cellTriangles[ 0 ] ], mesh ), first ) );

					for ( int i = 0; i < cellTriangles.Count; i++ )
					{
						loop.Add( ( _vertices[ cellTriangles[ i ] ], neighbours[ i + 1 ] ) );
					}

					// The ray end closing the chain is kept for the neighbouring cell, which
					// starts there.
					GetRay( rays, points, v, last, triangles[ cellTriangles[ cellTriangles.Count - 1 ] ], mesh );
				}

				HalfEdge previous = null;

				foreach ( var ( origin, neighbour ) in loop )
				{
					var edge = new HalfEdge( _edgeCount++, origin );
					edge.face = face;
					halfEdges[ ( v, neighbour ) ] = edge;

					if ( halfEdges.TryGetValue( ( neighbour, v ), out var twin ) )
					{
						edge.twin = twin;
						twin.twin = edge;
					}

					if ( previous != null )
					{
						previous.next = edge;
					}
					else
					{
						face.edge = edge;
					}

					previous = edge;
				}

				if ( closed )
				{
					previous.next = face.edge;
				}
			}
		}

		static Point Circumcenter( Point a, Point b, Point c )
		{
			var d = 2 * ( a.x * ( b.y - c.y ) + b.x * ( c.y - a.y ) + c.x * ( a.y - b.y ) );
			var a2 = a.x * a.x + a.y * a.y;
			var b2 = b.x * b.x + b.y * b.y;
			var c2 = c.x * c.x + c.y * c.y;

			var x = ( a2 * ( b.y - c.y ) + b2 * ( c.y - a.y ) + c2 * ( a.y - b.y ) ) / d;
			var y = ( a2 * ( c.x - b.x ) + b2 * ( a.x - c.x ) + c2 * ( b.x - a.x ) ) / d;

			return new Point( x, y );
		}

		/// <summary>
		/// End of the ray of hull edge (v, u), shared by both cells; made on first request.
		/// </summary>
		Point GetRay( Dictionary<(int, int), Point> rays, List<Vertex> points, int v, int u, int[] triangle, Mesh mesh )
		{
			var key = v < u ? ( v, u ) : ( u, v );

			if ( rays.TryGetValue( key, out var end ) )
			{
				return end;
			}

			var a = points[ v ];
			var b = points[ u ];
			var third = points[ triangle[ 0 ] != v && triangle[ 0 ] != u ? triangle[ 0 ] : ( triangle[ 1 ] != v && triangle[ 1 ] != u ? triangle[ 1 ] : triangle[ 2 ] ) ];

			var ex = b.x - a.x;
			var ey = b.y - a.y;
			var length = Math.Sqrt( ex * ex + ey * ey );

			// Perpendicular to the hull edge, away from the triangle.
			var dx = -ey / length;
			var dy = ex / length;

			if ( dx * ( third.x - a.x ) + dy * ( third.y - a.y ) > 0 )
			{
				dx = -dx;
				dy = -dy;
			}

			var start = _vertices[ mesh.triangles.IndexOf( triangle ) ];
			var distance = length;

			var inside = start.x >= mesh.minX && start.x <= mesh.maxX && start.y >= mesh.minY && start.y <= mesh.maxY;

			if ( inside )
			{
				var tx = dx > 0 ? ( mesh.maxX - start.x ) / dx : dx < 0 ? ( mesh.minX - start.x ) / dx : double.MaxValue;
				var ty = dy > 0 ? ( mesh.maxY - start.y ) / dy : dy < 0 ? ( mesh.minY - start.y ) / dy : double.MaxValue;
				var toBox = Math.Min( tx, ty );
				distance = toBox > length * 1e-9 ? toBox : length;
			}

			end = new Point( start.x + dx * distance, start.y + dy * distance );
			end.id = _vertices.Count;
			_vertices.Add( end );

			rays[ key ] = end;

			return end;
		}
	}
}
