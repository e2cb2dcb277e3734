// Stand-in for Triangle.NET (namespace TriangleNet.*), written for this project: only the
// members Voronoi2D uses. It computes a real Delaunay triangulation (Bowyer-Watson) and its
// Voronoi dual; it is not the Triangle.NET library.

using TriangleNet.Geometry;

namespace TriangleNet.Topology.DCEL
{
	/// <summary>
	/// Voronoi cell of one input vertex (the generator). edge starts the cell's boundary loop; for
	/// a cell on the hull the loop is open and edge is its first half-edge. Null when the vertex
	/// has no cell (duplicate or degenerate input).
	/// </summary>
	public class Face
	{
		public Point generator;
		public HalfEdge edge;

		internal Face( Point generator )
		{
			this.generator = generator;
		}
	}
}
