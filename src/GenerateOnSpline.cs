/*
 * Places one point per sample along a spline, each facing along the curve. It uses an equally
 * spaced resampling of the spline's curve, cached until the spline returns a different curve
 * object.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	public partial class GenerateOnSpline:GeneratorScatterer
	{
		[Export]
		public Spline spline;
		
		[Export]
		public bool xzOnly = true;

		[Export]
		public float density = 1.0f;

		SplineCurve last;
		LerpCurve3 equalSpacedCurve;

		protected override List<ScatterPoint> _Scatter( List<ScatterPoint> points, Scatterer root )
		{
			CreateWeights();

			var curve = this.spline.GetCurve();

			if( last != curve )
			{
				last = curve;
				equalSpacedCurve = LerpCurve3.SampledEqually( curve, density, 2.0f, 20 );
			}
			
			var distance = equalSpacedCurve.ComputeLength( 0 );

			// density sets both the resampling and the count: ceil(length × density) points,
			// spread over t from 0 to 1 with both ends included.
			var samples = Mathf.CeilToInt( distance * density );

			var id = 0;

			for( var i = 0; i < samples; i++ )
			{
				var t = samples > 1 ? i / (float) ( samples - 1) : 0f;

				var position = equalSpacedCurve.PositionAt( t );

				var tangent = equalSpacedCurve.TangentAt( t, 0.01f );

				// Normalise the tangent before building the rotation; a zero-length tangent is
				// left unchanged.
				var l = tangent.Length();
				if( l != 0){ tangent /= l; }

				var p = CreatePoint( points, id, position.X, position.Y, position.Z );

				p.rotation = Math3D.LookRotation( tangent, Vector3.Up, false );

				id = ( p.creatorID + 1 );
			}

			return points;
		}

		ScatterPoint CreatePoint( List<ScatterPoint> points, int id, float x, float y, float z )
		{	
			var p = new ScatterPoint( this, id );
			p.position = new Vector3( x, y, z );
			p.visible = !this.setDiscarded;
			p.seed = Noise.CreateSeed( p.position );
			AssginSceneAndContainer( p );
			points.Add( p );

			return p;
		}

	}
}
