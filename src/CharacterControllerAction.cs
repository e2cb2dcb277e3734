using Godot;

namespace Welnevio;

/// <summary>
/// An action that a CharacterController runs on each of its updates, when enabled and when both of
/// its conditions (if set) hold. The controller hands itself over just before each trigger.
/// </summary>
[Tool]
[GlobalClass]
public partial class CharacterControllerAction:Action
{
	[Export]
	public bool enabled = true;

	[Export]
	public Condition condition;

	[Export]
	public SceneCondition sceneCondition;

	public CharacterController controller;

	public CharacterBody3D body => controller.body;

	public bool isGrounded => controller.isGrounded;

	public void SetCharacterController( CharacterController controller )
	{
		this.controller = controller;
	}

	/// <summary>
	/// Adds a change per second to the body's velocity, scaled by the controller's delta, e.g. an
	/// acceleration such as gravity. index picks a single axis (0 X, 1 Y, 2 Z); -1 adds all axes.
	/// </summary>
	public void AddVelocity( Vector3 velocity, int index )
	{
		var change = velocity * controller.delta;

		if ( index >= 0 )
		{
			var axis = Vector3.Zero;
			axis[ index ] = change[ index ];
			change = axis;
		}

		body.Velocity += change;
	}

	/// <summary>
	/// Scales the body's velocity on the ground plane (X and Z) so that the given share of it is
	/// left after one second, whatever the frame rate. Y is left to gravity and jumps.
	/// </summary>
	public void SetScaledVelocity( float scale )
	{
		var keep = Mathf.Pow( Mathf.Max( 0, scale ), controller.delta );
		var velocity = body.Velocity;

		velocity.X *= keep;
		velocity.Z *= keep;

		body.Velocity = velocity;
	}
}
