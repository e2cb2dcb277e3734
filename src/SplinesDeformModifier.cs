using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Bends a geometry that lies along the source splines so that it follows the target splines:
	/// every vertex is stored relative to the pose at its closest point on each source spline and
	/// placed again under the target spline of the same position at the same parameter, weighted
	/// by its distance to the source splines.
	/// </summary>
	public class SplinesDeformModifier
	{
		public SplineCurve[] sourceSplines = new SplineCurve[ 0 ];
		public SplineCurve[] targetSplines = new SplineCurve[ 0 ];
		public SplinesDeformerSettings settings = new SplinesDeformerSettings();

		public MeshGeometry Modify( MeshGeometry mg )
		{
			var output = mg.Clone();
			var hasNormals = output.numNormals == output.vertices.Count;
			var numSplines = Mathf.Min( sourceSplines.Length, targetSplines.Length );

			var parameters = new List<float>();
			var weights = new List<float>();
			var localPositions = new List<Vector3>();
			var localNormals = new List<Vector3>();

			for ( int i = 0; i < output.vertices.Count; i++ )
			{
				var vertex = output.vertices[ i ];
				var normal = hasNormals ? output.normals[ i ] : Vector3.Up;

				parameters.Clear();
				weights.Clear();
				localPositions.Clear();
				localNormals.Clear();

				var weightSum = 0.0f;

				for ( int s = 0; s < numSplines; s++ )
				{
					var source = sourceSplines[ s ];
					var t = source.GetClosestParameterTo( vertex, settings.splineMappingResolution, settings.splineMappingDepth );
					var pose = source.GetPoseByPointIndex( source.NormalizedToPointIndex( t ) );
					pose.ApplyTwist( source.TwistAt( t ) );

					var distance = ( source.PositionAt( t ) - vertex ).Length();
					var weight = 1.0f - MathX.NormalizeClamped( distance, settings.splineMinDistance, settings.splineMaxDistance );

					parameters.Add( t );
					weights.Add( weight );
					localPositions.Add( pose.ApplyInverse( vertex ) );
					localNormals.Add( pose.rotation.Inverse() * normal );

					weightSum += weight;
				}

				// A vertex out of reach of every spline keeps its place.
				if ( weightSum <= 0 )
				{
					continue;
				}

				var deformedPosition = Vector3.Zero;
				var deformedNormal = Vector3.Zero;

				for ( int s = 0; s < numSplines; s++ )
				{
					var weight = weights[ s ] / weightSum;
					var pose = GetTargetPose( targetSplines[ s ], parameters[ s ] );

					deformedPosition += pose.Apply( localPositions[ s ] ) * weight;
					deformedNormal += ( pose.rotation * localNormals[ s ] ) * weight;
				}

				output.vertices[ i ] = deformedPosition;

				if ( hasNormals )
				{
					output.normals[ i ] = deformedNormal.Normalized();
				}
			}

			return output;
		}

		Pose GetTargetPose( SplineCurve target, float t )
		{
			var smoothing = settings.targetSmoothing;
			var pose = smoothing > 0 ? target.SmoothedPoseAt( t, smoothing * 0.5f, 2, smoothing ) : target.PoseAt( t );

			pose.ApplyTwist( target.TwistAt( t ) );

			return pose;
		}
	}
}
