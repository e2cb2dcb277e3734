/*
 * Returns a fixed, exported jump strength, and adds an editor button that simulates the jump and
 * logs its peak height and times.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]

public partial class RawJumpStrength:JumpStrength
{
	[Export] public float jumpImpulseStrength = 200;

	[ExportGroup( "Debug Info" )]
	[ExportToolButton( "Compute Height" )]
	public Callable computeHeightButton =>
		Callable.From
		(
			()=>
			{
				var y = 0.0f;
				var vY = jumpImpulseStrength;
				var gravity = Gravity.EarthGravity;
				var t = 1.0f / 60.0f;

				var maxY = y;
				var t0 = 0.0f;
				// Stays -1 if the body never rises, for example when the strength is zero or less.
				var tMax = -1.0f;

				// Uses Euler steps of 1/60 s under Earth gravity until the height drops below
				// zero, so t0 ends as the landing time.
				while( y >= 0.0f )
				{
					vY -= gravity * t;
					y += vY * t;

					if( y > maxY )
					{
						maxY = Mathf.Max( y, maxY );
						tMax = t0;
					}

					
					t0  += t;
				}


				Nodes.LogInfo( this, "MaxY:", maxY, "Max Time:", tMax, "Zero Time:", t0 );
			}
		);
	public override float GetJumpStrength( Jump jump )=> jumpImpulseStrength;
}
