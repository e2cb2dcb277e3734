/*
 * Keeps an equally spaced resampling of the spline's curve current, rebuilding it only when the
 * spline returns a different curve object, and passes the incoming points through unchanged.
 */
using Godot;
using System.Collections.Generic;


namespace Welnevio
{
	[Tool]
	[GlobalClass]
	public partial class GeneratePinBoundary:GeneratorScatterer
	{
		[Export]
		public Spline spline;
		
		[Export]
		public bool xzOnly = true;

		[Export]
		public float sampleDensity;

		SplineCurve last;
		LerpCurve3 equalSpacedCurve;

		protected override List<ScatterPoint> _Scatter( List<ScatterPoint> points, Scatterer root )
		{
			var curve = this.spline.GetCurve();

			if( last != curve )
			{
				last = curve;
				equalSpacedCurve = LerpCurve3.SampledEqually( curve, sampleDensity, 2.0f, 20 );
			}
			
			return points;
		}

		/// <summary>
		/// Gives the point the current id and returns the next one for the caller to use.
		/// </summary>
		int CreatePoint( List<ScatterPoint> points, int id, float x, float y, float z )
		{	
			var point = new ScatterPoint( this, id++ );
			point.position = new Vector3( x, y, z );
			point.visible = !this.setDiscarded;
			point.seed = Noise.CreateSeed( point.position );
			AssginSceneAndContainer( point );
			points.Add( point );

			return id;
		}


	}
}
