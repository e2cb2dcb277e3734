using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Smooth curve through its points (uniform Catmull-Rom, ends extended straight). The points
	/// are evenly spaced in t: t = i / (count - 1) is point i. Rotations come from the points,
	/// twist is read separately through TwistAt.
	/// </summary>
	public class SplineCurve : Curve3
	{
		public List<SplineCurvePoint> points = new List<SplineCurvePoint>();

		public float NormalizedToPointIndex( float t )
		{
			return t * ( points.Count - 1 );
		}

		void GetSegment( float index, out int i, out float local )
		{
			index = Mathf.Clamp( index, 0, points.Count - 1 );
			i = Mathf.Min( Mathf.FloorToInt( index ), Mathf.Max( points.Count - 2, 0 ) );
			local = index - i;
		}

		Vector3 PositionAtIndex( float index )
		{
			if ( points.Count == 1 )
			{
				return points[ 0 ].position;
			}

			GetSegment( index, out var i, out var t );

			var p1 = points[ i ].position;
			var p2 = points[ i + 1 ].position;
			var p0 = i > 0 ? points[ i - 1 ].position : 2 * p1 - p2;
			var p3 = i + 2 < points.Count ? points[ i + 2 ].position : 2 * p2 - p1;

			var t2 = t * t;
			var t3 = t2 * t;

			return 0.5f * (
				2 * p1 + 
				( p2 - p0 ) * t +
				( 2 * p0 - 5 * p1 + 4 * p2 - p3 ) * t2 +
				( 3 * p1 - p0 - 3 * p2 + p3 ) * t3
			);
		}

		public override Vector3 PositionAt( float t )
		{
			return PositionAtIndex( NormalizedToPointIndex( t ) );
		}

		public override Quaternion RotationAt( float t )
		{
			return GetPoseByPointIndex( NormalizedToPointIndex( t ) ).rotation;
		}

		/// <summary>
		/// Pose at a fractional point index: position on the curve, rotation slerped between the
		/// two neighbouring points.
		/// </summary>
		public Pose GetPoseByPointIndex( float index )
		{
			if ( points.Count == 1 )
			{
				return Pose.Create( points[ 0 ].position, points[ 0 ].rotation );
			}

			GetSegment( index, out var i, out var t );

			var rotation = points[ i ].rotation.Slerp( points[ i + 1 ].rotation, t );

			return Pose.Create( PositionAtIndex( index ), rotation );
		}

		/// <summary>
		/// Twist in degrees, linear between the points.
		/// </summary>
		public float TwistAt( float t )
		{
			if ( points.Count == 1 )
			{
				return points[ 0 ].twist;
			}

			GetSegment( NormalizedToPointIndex( t ), out var i, out var local );

			return Mathf.Lerp( points[ i ].twist, points[ i + 1 ].twist, local );
		}

		/// <summary>
		/// Points every point's forward along the direction between its neighbours, up towards up;
		/// closed joins the ends for this. blend keeps that share of the previous rotation.
		/// </summary>
		public void AutoOrientateByTangents( Vector3 up, bool closed, float blend )
		{
			var count = points.Count;

			if ( count < 2 )
			{
				return;
			}

			var rotations = new List<Quaternion>();

			for ( int i = 0; i < count; i++ )
			{
				var previous = i > 0 ? i - 1 : ( closed ? count - 1 : 0 );
				var next = i < count - 1 ? i + 1 : ( closed ? 0 : count - 1 );

				var tangent = points[ next ].position - points[ previous ].position;
				rotations.Add( Math3D.LookRotation( tangent, up, false ) );
			}

			for ( int i = 0; i < count; i++ )
			{
				points[ i ].rotation = rotations[ i ].Slerp( points[ i ].rotation.Normalized(), blend );
			}

			ClearCurveLengths();
		}
	}
}
