using Godot;

namespace Welnevio;

/// <summary>
/// Sets the body's ground-plane velocity from four direction sensors, at moveSpeed units per second.
/// The directions turn with the yaw of directionSource (e.g. the camera), or of the body when none
/// is set.
/// </summary>
[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCMoveAndSlide.svg" )]
public partial class CharacterMovement:CharacterControllerAction
{
	[Export]
	public float moveSpeed = 5.0f;

	[Export]
	public Node3D directionSource;

	[Export]
	public Sensor forward;

	[Export]
	public Sensor backward;

	[Export]
	public Sensor left;

	[Export]
	public Sensor right;

	static float Value( Sensor sensor )
	{
		return sensor == null ? 0 : sensor.value;
	}

	protected override void _OnTrigger()
	{
		var input = new Vector2( Value( right ) - Value( left ), Value( forward ) - Value( backward ) );

		// Diagonal input is no faster than straight input.
		if ( input.LengthSquared() > 1 )
		{
			input = input.Normalized();
		}

		var source = directionSource != null ? directionSource : body;
		var yaw = source.GlobalRotation.Y;

		var direction = new Vector3( input.X, 0, -input.Y ).Rotated( Vector3.Up, yaw );

		var velocity = body.Velocity;
		velocity.X = direction.X * moveSpeed;
		velocity.Z = direction.Z * moveSpeed;

		body.Velocity = velocity;
	}
}
