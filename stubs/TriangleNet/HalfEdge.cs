// Stand-in for Triangle.NET (namespace TriangleNet.*), written for this project: only the
// members Voronoi2D uses. It computes a real Delaunay triangulation (Bowyer-Watson) and its
// Voronoi dual; it is not the Triangle.NET library.

using TriangleNet.Geometry;

namespace TriangleNet.Topology.DCEL
{
	/// <summary>
	/// Directed Voronoi edge of one cell (face), from origin to next.origin; the twin runs the
	/// other way in the neighbouring cell. next is null at the open end of a hull cell.
	/// </summary>
	public class HalfEdge
	{
		public int id;
		public Point origin;
		public HalfEdge next;
		public Face face;

		internal HalfEdge twin;

		public HalfEdge Twin => twin;

		internal HalfEdge( int id, Point origin )
		{
			this.id = id;
			this.origin = origin;
		}
	}
}
