using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Curve node: its SplinePoint children, in child order, are the points of a SplineCurve in
	/// global space. The curve is rebuilt when a point moved or ClearCurveCache was called.
	/// </summary>
	[Tool, GlobalClass]
	public partial class Spline : Node3D
	{
		[Export]
		public Vector3 autoOrientationUp = Vector3.Up;

		/// <summary>
		/// Size of the point markers in the editor.
		/// </summary>
		[Export]
		public float editorPointSize = 0.1f;

		SplineCurve _curve;
		List<Transform3D> _curveSource;

		List<SplinePoint> GetPoints()
		{
			var list = new List<SplinePoint>();

			foreach ( var child in GetChildren() )
			{
				if ( child is SplinePoint point )
				{
					list.Add( point );
				}
			}

			return list;
		}

		public void ClearCurveCache()
		{
			_curve = null;
			_curveSource = null;
		}

		bool IsSameSource( List<Transform3D> source )
		{
			if ( _curveSource == null || _curveSource.Count != source.Count )
			{
				return false;
			}

			for ( int i = 0; i < source.Count; i++ )
			{
				if ( _curveSource[ i ] != source[ i ] )
				{
					return false;
				}
			}

			return true;
		}

		public SplineCurve GetCurve()
		{
			var source = GetPoints().ConvertAll( p => p.GlobalTransform );

			if ( _curve != null && IsSameSource( source ) )
			{
				return _curve;
			}

			var curve = new SplineCurve();

			source.ForEach( t => curve.points.Add( new SplineCurvePoint(){ position = t.Origin, rotation = t.Basis.GetRotationQuaternion() } ) );

			_curve = curve;
			_curveSource = source;

			return _curve;
		}

		/// <summary>
		/// The curve flattened onto the XZ plane (y = 0).
		/// </summary>
		public SplineCurve GetCurveXZ()
		{
			var curve = new SplineCurve();

			GetCurve().points.ForEach(
				p => curve.points.Add( new SplineCurvePoint(){ position = new Vector3( p.position.X, 0, p.position.Z ), rotation = p.rotation, twist = p.twist } )
			);

			return curve;
		}

		/// <summary>
		/// The curve in the space of node, for geometry that node places as its child.
		/// </summary>
		public SplineCurve GetCurveIn( Node3D node )
		{
			var toNode = node.GlobalTransform.AffineInverse();
			var curve = new SplineCurve();

			GetCurve().points.ForEach(
				p => curve.points.Add( new SplineCurvePoint(){ position = toNode * p.position, rotation = ( toNode.Basis.GetRotationQuaternion() * p.rotation ).Normalized(), twist = p.twist } )
			);

			return curve;
		}

		int GetNumSamples()
		{
			return Mathf.Max( 2, GetCurve().points.Count * 10 );
		}

		/// <summary>
		/// Global bounds of the curve, measured at ten samples per point.
		/// </summary>
		public Box3 GetBounds()
		{
			var samples = new List<Vector3>();
			GetCurve().SampleMultiple( GetNumSamples(), samples );

			var box = Box3.Create( samples[ 0 ], samples[ 0 ] );

			samples.ForEach( s => { box.min = box.min.Min( s ); box.max = box.max.Max( s ); } );

			return box;
		}

		/// <summary>
		/// The area enclosed by the curve in the XZ plane (closed from end to start), split into
		/// convex parts.
		/// </summary>
		public Convex2Group GetConvex2Group()
		{
			var path = GetCurve().SampleXZPath( GetNumSamples() );
			var outline = path.points;

			if ( outline.Count > 1 && outline[ 0 ].IsEqualApprox( outline[ outline.Count - 1 ] ) )
			{
				outline.RemoveAt( outline.Count - 1 );
			}

			var group = new Convex2Group();

			foreach ( var part in Geometry2D.DecomposePolygonInConvex( outline.ToArray() ) )
			{
				group.polygons.Add( part );
			}

			return group;
		}

		/// <summary>
		/// Turns every point to face along the curve, up towards autoOrientationUp.
		/// </summary>
		public void AutoOrientate()
		{
			var points = GetPoints();

			ClearCurveCache();

			var curve = GetCurve();
			curve.AutoOrientateByTangents( autoOrientationUp, false, 0 );

			for ( int i = 0; i < points.Count; i++ )
			{
				var scale = points[ i ].GlobalBasis.Scale;
				points[ i ].GlobalBasis = new Basis( curve.points[ i ].rotation ) * Basis.FromScale( scale );
			}

			ClearCurveCache();
		}

		public void SetEditorPointSize( float size )
		{
			editorPointSize = size;
		}
	}
}
