using Godot;
using System.Collections.Generic;
using Clipper2Lib;

namespace Welnevio
{
	/// <summary>
	/// Closed 2D outline given by its points (the last point joins the first). Meshes made from it
	/// lie in the XZ plane (x, y) -> (x, 0, y) and face up.
	/// </summary>
	public class Path2
	{
		public List<Vector2> points;

		public Path2( List<Vector2> points )
		{
			this.points = points;
		}

		public Path2 Clone()
		{
			return new Path2( new List<Vector2>( points ) );
		}

		public static Path2 Circle( Vector2 center, float radius, int segments )
		{
			var circle = new List<Vector2>();

			for ( int i = 0; i < segments; i++ )
			{
				var angle = i / (float) segments * Mathf.Tau;
				circle.Add( center + new Vector2( Mathf.Cos( angle ), Mathf.Sin( angle ) ) * radius );
			}

			return new Path2( circle );
		}

		/// <summary>
		/// The path's control points (handles ignored) in global space, flattened to X and Z.
		/// </summary>
		public static Path2 ToLinearXZPath( Path3D path )
		{
			var list = new List<Vector2>();
			var curve = path.Curve;

			for ( int i = 0; i < curve.PointCount; i++ )
			{
				var p = path.GlobalTransform * curve.GetPointPosition( i );
				list.Add( new Vector2( p.X, p.Z ) );
			}

			return new Path2( list );
		}

		public void ApplyTransform( Transform2D t )
		{
			for ( int i = 0; i < points.Count; i++ )
			{
				points[ i ] = t * points[ i ];
			}
		}

		/// <summary>
		/// Mirrors the points across the Y axis (x becomes -x).
		/// </summary>
		public void MirrorX()
		{
			for ( int i = 0; i < points.Count; i++ )
			{
				points[ i ] = new Vector2( -points[ i ].X, points[ i ].Y );
			}
		}

		/// <summary>
		/// Moves every point by a random offset: per axis a value in -1..1 times scale plus offset,
		/// all times amount; the random engine is drawn twice per point.
		/// </summary>
		public void PositionJitter( float amount, Vector2 scale, Vector2 offset, RandomEngine random )
		{
			for ( int i = 0; i < points.Count; i++ )
			{
				var jitter = new Vector2( random.Next() * 2 - 1, random.Next() * 2 - 1 ) * scale + offset;
				points[ i ] += jitter * amount;
			}
		}

		/// <summary>
		/// Clockwise as Godot's Geometry2D counts it (screen coordinates, y down).
		/// </summary>
		bool IsClockwise()
		{
			float sum = 0;

			for ( int i = 0; i < points.Count; i++ )
			{
				var a = points[ i ];
				var b = points[ ( i + 1 ) % points.Count ];

				sum += ( b.X - a.X ) * ( b.Y + a.Y );
			}

			return sum > 0;
		}

		public void SetWindingDirection( bool clockwise )
		{
			if ( IsClockwise() != clockwise )
			{
				points.Reverse();
			}
		}

		internal PathD ToPathD()
		{
			var path = new PathD( points.Count );
			points.ForEach( p => path.Add( new PointD( p.X, p.Y ) ) );
			return path;
		}

		internal static Path2 From( PathD path )
		{
			var list = new List<Vector2>( path.Count );
			path.ForEach( p => list.Add( new Vector2( (float) p.x, (float) p.y ) ) );
			return new Path2( list );
		}

		/// <summary>
		/// Boolean of the two outlines, each filled by itself whatever its winding. When the result
		/// has several outlines the one with the largest area is returned; an empty result gives an
		/// empty path.
		/// </summary>
		public static Path2 Boolean( Path2 a, Path2 b, Geometry2D.PolyBooleanOperation op )
		{
			var result = Shape2.Boolean( Shape2.Of( a ), Shape2.Of( b ), op );

			Path2 largest = new Path2( new List<Vector2>() );
			double largestArea = -1;

			foreach ( var p in result.paths )
			{
				var area = System.Math.Abs( Clipper.Area( p.ToPathD() ) );

				if ( area > largestArea )
				{
					largestArea = area;
					largest = p;
				}
			}

			return largest;
		}

		/// <summary>
		/// The outline triangulated as it is (ear clipping); for self-crossing outlines use
		/// CreateFillMeshGeometry.
		/// </summary>
		public MeshGeometry CreateMeshGeometry()
		{
			var mg = new MeshGeometry( true, true, false, false );
			var triangles = Geometry2D.TriangulatePolygon( points.ToArray() );

			points.ForEach( p => Shape2.AddVertex( mg, p ) );

			for ( int i = 0; i + 2 < triangles.Length; i += 3 )
			{
				var a = points[ triangles[ i ] ];
				var b = points[ triangles[ i + 1 ] ];
				var c = points[ triangles[ i + 2 ] ];

				// Counter-clockwise in y-up terms is clockwise seen from above in the XZ plane.
				var positive = ( b - a ).Cross( c - a ) > 0;
				mg.AddTriangle( triangles[ i ], triangles[ i + 1 ], triangles[ i + 2 ], ! positive );
			}

			return mg;
		}

		public MeshGeometry CreateFillMeshGeometry()
		{
			return Shape2.Of( this ).CreateFillMeshGeometry();
		}
	}
}
