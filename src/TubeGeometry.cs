using Godot;

namespace Welnevio
{
	/// <summary>
	/// Round tube swept along a curve with rotation-minimising frames. Rings are spaced evenly by
	/// length, about as far apart as the segments around the average radius are wide; UV x runs
	/// around the tube, UV y along it (0..1).
	/// </summary>
	public class TubeGeometry
	{
		public Curve3 curve;
		public TubeGeometrySettings settings;
		public TubeShape[] shapes;

		float RadiusAt( float u )
		{
			return settings.radius * ( settings.radiusSizeCurve == null ? 1 : settings.radiusSizeCurve.Sample( u ) );
		}

		public MeshGeometry CreateMesh()
		{
			var mg = new MeshGeometry( true, true, false, false );
			var radialSegments = Mathf.Max( 3, settings.radialSegments );

			var averageRadius = 0f;
			var radiusSamples = 10;

			for ( int i = 0; i <= radiusSamples; i++ )
			{
				averageRadius += RadiusAt( i / (float) radiusSamples ) / ( radiusSamples + 1 );
			}

			var segmentLength = Mathf.Tau * Mathf.Abs( averageRadius ) / radialSegments;
			var segments = segmentLength > 0 ? curve.ComputeNumSamplesFor( Range.Of_01, segmentLength ) - 1 : 1;

			var frames = curve.ComputeFresnetFrames( segments, false );

			for ( int i = 0; i <= segments; i++ )
			{
				var u = i / (float) segments;
				var center = curve.PositionAt( curve.ComputeTforNormalizedCurveLength( u ) );
				var radius = RadiusAt( u );

				var tangent = frames[ i ].tangent.Normalized();
				var binormal = tangent.Cross( frames[ i ].normal ).Normalized();
				var normal = binormal.Cross( tangent ).Normalized();

				for ( int j = 0; j <= radialSegments; j++ )
				{
					var angle = j / (float) radialSegments * Mathf.Tau;
					var direction = ( normal * Mathf.Cos( angle ) + binormal * Mathf.Sin( angle ) ).Normalized();

					mg.vertices.Add( center + direction * radius );
					mg.normals.Add( direction );
					mg.uvs.Add( new Vector2( j / (float) radialSegments, u ) );
				}
			}

			mg.AddGridQuads( 0, radialSegments + 1, segments + 1 );

			return mg;
		}
	}
}
