using Godot;

namespace Welnevio;

/// <summary>
/// Run while the jump input holds (through condition or sceneCondition): on the ground it sets the
/// upward velocity to the jump strength; while still rising in the air it pushes up with
/// airControlGravityStrength, so holding the jump reaches higher.
/// </summary>
[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg" )]
public partial class Jump:CharacterControllerAction
{
	[Export]
	public JumpStrength strength;

	/// <summary>
	/// The gravity the jump works against; jump strengths that depend on gravity read it.
	/// </summary>
	[Export]
	public Gravity gravity;

	[Export]
	public GravityStrength airControlGravityStrength;

	protected override void _OnTrigger()
	{
		if ( isGrounded )
		{
			if ( strength == null )
			{
				return;
			}

			var velocity = body.Velocity;
			velocity.Y = strength.GetJumpStrength( this );
			body.Velocity = velocity;

			return;
		}

		if ( airControlGravityStrength == null || body.Velocity.Y <= 0 )
		{
			return;
		}

		AddVelocity( Vector3.Up * airControlGravityStrength.GetGravityStrength( gravity ), -1 );
	}
}
