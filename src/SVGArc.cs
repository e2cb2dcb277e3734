using Godot;
using System;

namespace Welnevio
{
	/// <summary>
	/// SVG elliptical arcs (the "A" path command), after the SVG implementation notes on
	/// converting endpoint to center parameterization.
	/// </summary>
	public static class SVGArc
	{
		/// <summary>
		/// Converts an arc given by its end points to its center form. xAngle is the ellipse's
		/// x-axis rotation in degrees. Radii too small to reach from start to end are scaled up
		/// (adjustedRadii). angles.X is the start angle and angles.Y the signed sweep, both in
		/// radians: positive runs in the direction of increasing angle (sweep flag set). A zero
		/// radius gives a straight line: zero radii and angles, center in the middle.
		/// </summary>
		public static void EndpointToCenterArc
		(
			Vector2 start, Vector2 end, Vector2 radii, float xAngle, bool largeArc, bool sweep,
			out Vector2 center, out Vector2 adjustedRadii, out Vector2 angles
		)
		{
			var rx = Math.Abs( radii.X );
			var ry = Math.Abs( radii.Y );

			if ( rx == 0 || ry == 0 )
			{
				center = ( start + end ) / 2;
				adjustedRadii = Vector2.Zero;
				angles = Vector2.Zero;
				return;
			}

			var phi = Mathf.DegToRad( xAngle );
			var cos = Mathf.Cos( phi );
			var sin = Mathf.Sin( phi );

			var half = ( start - end ) / 2;
			var x1 = cos * half.X + sin * half.Y;
			var y1 = -sin * half.X + cos * half.Y;

			var lambda = ( x1 * x1 ) / ( rx * rx ) + ( y1 * y1 ) / ( ry * ry );

			if ( lambda > 1 )
			{
				var scale = Mathf.Sqrt( lambda );
				rx *= scale;
				ry *= scale;
			}

			var numerator = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
			var denominator = rx * rx * y1 * y1 + ry * ry * x1 * x1;
			var coefficient = denominator == 0 ? 0 : Mathf.Sqrt( Math.Max( 0, numerator / denominator ) );

			if ( largeArc == sweep )
			{
				coefficient = -coefficient;
			}

			var cx1 = coefficient * rx * y1 / ry;
			var cy1 = coefficient * -ry * x1 / rx;

			var middle = ( start + end ) / 2;
			center = new Vector2( cos * cx1 - sin * cy1 + middle.X, sin * cx1 + cos * cy1 + middle.Y );
			adjustedRadii = new Vector2( rx, ry );

			var u = new Vector2( ( x1 - cx1 ) / rx, ( y1 - cy1 ) / ry );
			var v = new Vector2( ( -x1 - cx1 ) / rx, ( -y1 - cy1 ) / ry );

			var startAngle = Mathf.Atan2( u.Y, u.X );
			var sweepAngle = Mathf.Atan2( u.X * v.Y - u.Y * v.X, u.Dot( v ) );

			if ( ! sweep && sweepAngle > 0 )
			{
				sweepAngle -= Mathf.Tau;
			}
			else if ( sweep && sweepAngle < 0 )
			{
				sweepAngle += Mathf.Tau;
			}

			angles = new Vector2( startAngle, sweepAngle );
		}

		/// <summary>
		/// The point at angle (radians) on the ellipse with the radii, its x-axis rotated by xAngle
		/// degrees, relative to its center.
		/// </summary>
		public static Vector2 GetPointOnCenterArc( Vector2 radii, float xAngle, float angle )
		{
			var phi = Mathf.DegToRad( xAngle );
			var x = radii.X * Mathf.Cos( angle );
			var y = radii.Y * Mathf.Sin( angle );
			return new Vector2( Mathf.Cos( phi ) * x - Mathf.Sin( phi ) * y, Mathf.Sin( phi ) * x + Mathf.Cos( phi ) * y );
		}
	}
}
