// Stand-in for Triangle.NET (namespace TriangleNet.*), written for this project: only the
// members Voronoi2D uses. It computes a real Delaunay triangulation (Bowyer-Watson) and its
// Voronoi dual; it is not the Triangle.NET library.

namespace TriangleNet.Geometry
{
	/// <summary>
	/// Input point of a triangulation; its id is its insertion index.
	/// </summary>
	public class Vertex : Point
	{
		public Vertex( double x, double y ) : base( x, y )
		{
		}
	}
}
