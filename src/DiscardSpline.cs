/*
 * Treats a position as inside when it lies within `size` of a spline's curve or, optionally,
 * inside the spline's outline filled in the XZ plane.
 */
using Godot;

namespace Welnevio;

[Tool, GlobalClass]
public partial class DiscardSpline:Discarder
{
	[Export]
	public Spline spline;

	[Export]
	public float size;

	[Export]
	public bool xzOnly;

	[Export]
	public bool asFilledXZPath = false;

	public override bool IsInside( Vector3 position )
	{
		if ( asFilledXZPath )
		{
			var box = spline.GetBounds().AsXZBox2();
			box.GrowRelativeToSize( 1.0f / 3.0f );

			var px2 = Math2D.XZ( position );

			// The bounds box is a cheap check before the convex-group test.
			if ( box.ContainsPoint( px2 ) && spline.GetConvex2Group().ContainsPoint( px2 ) )
			{
				return true;
			}
		}

		// A point outside the filled path still gets the distance test.
		if ( size <= 0 )
		{
			return false;
		}

		var curve = xzOnly ? spline.GetCurveXZ() : spline.GetCurve();

		var posXZ = position;

		if ( xzOnly )
		{
			// Flattening the point matches the XZ curve.
			posXZ.Y = 0;
		}
		
		var d = curve.GetDistanceTo( posXZ, 20, 3 );

		return d < size;
	}


	
}
