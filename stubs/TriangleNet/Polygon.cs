// Stand-in for Triangle.NET (namespace TriangleNet.*), written for this project: only the
// members Voronoi2D uses. It computes a real Delaunay triangulation (Bowyer-Watson) and its
// Voronoi dual; it is not the Triangle.NET library.

using System.Collections.Generic;

namespace TriangleNet.Geometry
{
	/// <summary>
	/// Point set to triangulate.
	/// </summary>
	public class Polygon
	{
		List<Vertex> _points = new List<Vertex>();

		public void Add( Vertex v )
		{
			_points.Add( v );
		}

		/// <summary>
		/// Delaunay triangulation of the added points; vertex ids become their insertion order.
		/// </summary>
		public Mesh Triangulate()
		{
			return new Mesh( _points );
		}
	}
}
