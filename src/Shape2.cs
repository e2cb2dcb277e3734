using Godot;
using System.Collections.Generic;
using Clipper2Lib;

namespace Welnevio
{
	/// <summary>
	/// Set of closed 2D outlines filled by the non-zero rule, so outlines wound against the others
	/// cut holes. Booleans and fill triangulation are done by Clipper2.
	/// </summary>
	public class Shape2
	{
		/// <summary>
		/// Decimal places Clipper2 keeps of the coordinates.
		/// </summary>
		const int Precision = 5;

		public List<Path2> paths = new List<Path2>();

		internal static Shape2 Of( Path2 path )
		{
			var shape = new Shape2();
			shape.paths.Add( path );
			return shape;
		}

		PathsD ToPathsD()
		{
			var result = new PathsD();
			paths.ForEach( p => { if ( p.points.Count >= 3 ){ result.Add( p.ToPathD() ); } } );
			return result;
		}

		static Shape2 From( PathsD pathsD )
		{
			var shape = new Shape2();
			pathsD.ForEach( p => shape.paths.Add( Path2.From( p ) ) );
			return shape;
		}

		static ClipType ToClipType( Geometry2D.PolyBooleanOperation op )
		{
			switch ( op )
			{
				case Geometry2D.PolyBooleanOperation.Difference: return ClipType.Difference;
				case Geometry2D.PolyBooleanOperation.Intersection: return ClipType.Intersection;
				case Geometry2D.PolyBooleanOperation.Xor: return ClipType.Xor;
			}

			return ClipType.Union;
		}

		public static Shape2 Boolean( Shape2 a, Shape2 b, Geometry2D.PolyBooleanOperation op )
		{
			var result = Clipper.BooleanOp( ToClipType( op ), a.ToPathsD(), b.ToPathsD(), FillRule.NonZero, Precision );
			return From( result );
		}

		/// <summary>
		/// Union of the outlines, each counted as filled whatever its winding.
		/// </summary>
		public static Shape2 UnionAll( List<Path2> paths )
		{
			var subject = new PathsD();

			paths.ForEach(
				p =>
				{
					if ( p.points.Count < 3 )
					{
						return;
					}

					var pathD = p.ToPathD();
					subject.Add( Clipper.IsPositive( pathD ) ? pathD : Clipper.ReversePath( pathD ) );
				}
			);

			return From( Clipper.Union( subject, FillRule.NonZero ) );
		}

		/// <summary>
		/// Outlines of SVG path data: every move-to starts a new outline, curves and arcs are
		/// sampled at about one point per resolution units. Invalid data gives an empty shape.
		/// </summary>
		public static Shape2 FromSVGPath( string d, float resolution )
		{
			var shape = new Shape2();
			var commands = SVGPathParser.Parse( d );

			if ( commands == null )
			{
				return shape;
			}

			List<Vector2> current = null;

			var extractor = new SVGPathExtractor();

			extractor.onInstruction.AddAction(
				instruction =>
				{
					if ( current == null || SVGPathInstructionType.MoveTo == instruction.type )
					{
						current = new List<Vector2>();
						shape.paths.Add( new Path2( current ) );
					}

					instruction.AddPoints( current, resolution );
				}
			);

			extractor.Process( commands );

			return shape;
		}

		internal static void AddVertex( MeshGeometry mg, Vector2 p )
		{
			mg.vertices.Add( new Vector3( p.X, 0, p.Y ) );
			mg.normals.Add( Vector3.Up );
			mg.uvs.Add( p );
		}

		/// <summary>
		/// Triangulated fill in the XZ plane ((x, y) -> (x, 0, y)), facing up; UVs are the 2D
		/// coordinates.
		/// </summary>
		public MeshGeometry CreateFillMeshGeometry()
		{
			var mg = new MeshGeometry( true, true, false, false );
			var filled = Clipper.Union( ToPathsD(), FillRule.NonZero );

			if ( filled.Count == 0 )
			{
				return mg;
			}

			var result = Clipper.Triangulate( filled, Precision, out var triangles, true );

			if ( result != TriangulateResult.success )
			{
				RJLog.Log( "Shape2 triangulation failed:", result );
				return mg;
			}

			foreach ( var triangle in triangles )
			{
				if ( triangle.Count != 3 )
				{
					continue;
				}

				var start = mg.vertices.Count;

				foreach ( var p in triangle )
				{
					AddVertex( mg, new Vector2( (float) p.x, (float) p.y ) );
				}

				// Clipper's positive (counter-clockwise in y-up terms) triangles are clockwise when
				// seen from above in the XZ plane.
				var positive = Clipper.Area( triangle ) > 0;
				mg.AddTriangle( start, start + 1, start + 2, ! positive );
			}

			return mg;
		}
	}
}
