/*
 * Places fence poles along a spline and a stretched segment between each pair of neighbouring
 * poles. The spline's curve is resampled into an equally spaced curve, which is cached until the
 * spline returns a different curve object. The first pass drops a pole at each sample, facing
 * along the tangent, and records its position. The second pass fills each gap between recorded
 * positions. Ids run on across both passes.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	public partial class GenerateFence:GeneratorScatterer
	{
		[Export]
		public Spline spline;
		
		[Export]
		public bool xzOnly = true;

		[Export]
		public float sampleDensity = 1.0f;

		[Export]
		public GeneratorEntry segment;

		[Export]
		public float segmentLength;

		
		[Export]
		public Vector3 segmentRotation;

		[Export]
		public float segmentYOffset = 0;

		[Export]
		public Vector3 scaleAxis = new Vector3( 1,0,0);


		[Export]
		public GeneratorEntry pole;
		
		[Export]
		public float poleLength;

		[Export]
		public GeneratorEntry startPole;

		[Export]
		public float startPoleLength = 0.0f;

		
		[Export]
		public GeneratorEntry endPole;

		[Export]
		public float endPoleLength = 0.0f;
		

		SplineCurve last;
		LerpCurve3 equalSpacedCurve;

		protected override List<ScatterPoint> _Scatter( List<ScatterPoint> points, Scatterer root )
		{
			CreateWeights();

			var curve = this.spline.GetCurve();

			// Resample only when the spline hands back a different curve object; the same
			// reference reuses the cached curve.
			if( last != curve )
			{
				last = curve;
				equalSpacedCurve = LerpCurve3.SampledEqually( curve, sampleDensity, 2.0f, 20 );
			}
			
			var distance = equalSpacedCurve.ComputeLength( 0 );

			// Pole count is length times sampleDensity, rounded up; a zero-length curve yields no
			// poles and so no segments.
			var samples = Mathf.CeilToInt( distance * sampleDensity );

			var id = 0;

			var positions = new List<Vector3>();
			var rotations = new List<Quaternion>();



			for( var i = 0; i < samples; i++ )
			{
				// Samples cover 0..1 with both ends included: 5 samples give t = 0, 0.25, 0.5,
				// 0.75, 1, while a single sample sits at t = 0.
				var t = samples > 1 ? i / (float) ( samples - 1) : 0.0f;

				var position = equalSpacedCurve.PositionAt( t );

				
				var tangent = equalSpacedCurve.TangentAt( t, 0.01f );

				var l = tangent.Length();
				if( l != 0){ tangent /= l; }

				var p = CreatePoint( points, id, position.X, position.Y, position.Z, pole );

				p.rotation = Math3D.LookRotation( tangent, Vector3.Up, false );

				positions.Add( position );
				rotations.Add( p.rotation );

				id = ( p.creatorID + 1 );
			}

			for( var i = 0; i < positions.Count - 1; i ++ )
			{				
				var p = positions[ i ].Lerp( positions[ i + 1 ], 0.5f );

				var v0 = positions[ i + 1 ] - positions[ i ];
				var rotation = Math3D.LookRotation( v0, Vector3.Up, false );

				// Stretch relative to the segment's natural length: a gap of 1.5 with
				// segmentLength 1 gives factor 0.5, so with the default scaleAxis the scale is
				// (1.5, 1, 1).
				var factor = v0.Length() / this.segmentLength  - 1.0f;

				var segment = CreatePoint( points, id, p.X, p.Y + segmentYOffset, p.Z, this.segment );
				// segmentRotation is in degrees and is composed on the right of the look rotation,
				// so it turns the segment in its own frame.
				segment.rotation = rotation * Quaternion.FromEuler( this.segmentRotation / 180.0f * Mathf.Pi );
				segment.scale = Vector3.One + scaleAxis * factor;

				id = ( segment.creatorID + 1 );
			}

			return points;
		}

		ScatterPoint CreatePoint( List<ScatterPoint> points, int id, float x, float y, float z, GeneratorEntry entry )
		{	
			var p = new ScatterPoint( this, id );
			p.position 		= new Vector3( x, y, z );
			p.visible 		= !this.setDiscarded;
			p.seed 			= Noise.CreateSeed( p.position );
			p.scene 		= entry.GetPackedScene();
			p.parent 		= entry.container;
			
			points.Add( p );

			return p;
		}

	}
}
