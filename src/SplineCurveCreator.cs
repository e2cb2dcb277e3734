using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	public class SplineCurveCreator
	{
		/// <summary>
		/// Spline through the positions, every point unrotated and untwisted.
		/// </summary>
		public SplineCurve Create( List<Vector3> points )
		{
			var curve = new SplineCurve();
			points.ForEach( p => curve.points.Add( new SplineCurvePoint(){ position = p } ) );
			return curve;
		}
	}
}
