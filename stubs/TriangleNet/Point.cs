// Stand-in for Triangle.NET (namespace TriangleNet.*), written for this project: only the
// members Voronoi2D uses. It computes a real Delaunay triangulation (Bowyer-Watson) and its
// Voronoi dual; it is not the Triangle.NET library.

namespace TriangleNet.Geometry
{
	/// <summary>
	/// 2D point with an id (the index of an input vertex or of a Voronoi vertex).
	/// </summary>
	public class Point
	{
		public int id;
		public double x;
		public double y;

		internal Point( double x, double y )
		{
			this.x = x;
			this.y = y;
		}

		public int ID => id;
	}
}
