/*
 * Moves the controller's body on each trigger. If a test move along this frame's motion would
 * collide, it first tries to step up onto a low ledge. Otherwise, or if stepping fails, it falls
 * back to Godot's MoveAndSlide.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCMoveAndSlide.svg")]

public partial class MoveAndSlide:CharacterControllerAction
{
    [Export]
	public bool useStepping=false;
    [Export]
	public float stepMaxHeight = 0.2f;
	
	protected override void _OnTrigger()
	{
		var motion = controller.body.Velocity * controller.delta;

		// This is a test-only move, so nothing moves yet, and a non-null result means the motion
		// would hit something.
		var doStepping = controller.body.MoveAndCollide( motion, true );

		if( doStepping != null && StepUp( motion ) )
		{
			return;
		}

		controller.body.MoveAndSlide();
	}

	protected bool StepUp( Vector3 motion )
	{
		var up = Vector3.Up * stepMaxHeight;

		// Gives up if lifting the body by the step height is itself blocked.
		if( controller.body.TestMove( controller.body.GlobalTransform, up ) )
		{
			return false;
		}

		if( !controller.body.TestMove( controller.body.GlobalTransform.Translated( up ), motion ) )
		{
			var rayCast = controller.body.GetWorld3D().DirectSpaceState;

			var p1 = controller.body.GlobalPosition;
			var p2 = controller.body.GlobalPosition + up;

            var query = new PhysicsRayQueryParameters3D();
            query.From = p2;
            // The ray runs down from the raised position to 0.1 past the step height, and hits
            // only bodies on layer 1.
            query.To = p2 + Vector3.Down * (stepMaxHeight+0.1f);
            query.CollisionMask = 1;
            query.CollideWithAreas = false;
            query.CollideWithBodies = true;

			var result = rayCast.IntersectRay( query );

            if ( result.Count == 0 )
            {
                return false;
			}

			var stepY = result["position"].AsVector3().Y - p1.Y;

			// Lifts only for a rise in (0, stepMaxHeight]. For example, with a maximum of 0.2, a
			// hit 0.15 above the body's origin lifts it by 0.15.
			if( stepY > 0 && stepY <= stepMaxHeight )
			{
				controller.body.GlobalTranslate( new Vector3( 0, stepY, 0 ) );

				return true;
			}
		}

		return false;
	}
}
