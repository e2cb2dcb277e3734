using Godot;

namespace Welnevio;

/// <summary>
/// Orbits target: the yaw and pitch (degrees) turn with the sensors of the active device's
/// ThirdPersonCameraData, pitch stays within the settings' range, and the distance follows the
/// settings' distanceForPitch curve. The look target is target's position plus the settings'
/// offset and, when set, the targetOffset's nextY (up) and nextZ (forward).
/// </summary>
[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/VirtualCamera3DSlot.svg" )]
public partial class ThirdPersonCamera:VirtualCamera
{
	/// <summary>
	/// Degrees per second for an input value of 1 at a speed setting of 1.
	/// </summary>
	const float TurnSpeed = 180.0f;

	[Export]
	public Node3D target;

	[Export]
	public ThirdPersonCameraSettings settings;

	[Export]
	public CameraTargetOffset targetOffset;

	[Export]
	public float yaw = 0.0f;

	[Export]
	public float pitch = 20.0f;

	static float Value( Sensor sensor )
	{
		return sensor == null ? 0 : sensor.value;
	}

	void UpdateInput( float delta )
	{
		if ( settings.deviceData == null || settings.deviceData.Length == 0 || Unique<SensorManager>.Get() == null )
		{
			return;
		}

		var data = settings.GetActiveDeviceData();

		if ( data == null )
		{
			return;
		}

		var turn = data.inputScale * TurnSpeed * delta;

		yaw += ( Value( data.yawLeft ) - Value( data.yawRight ) ) * settings.yawSpeed * turn;
		pitch += ( Value( data.pitchDown ) - Value( data.pitchUp ) ) * settings.relativePitchSpeed * turn;
	}

	public override void _Process( double delta )
	{
		if ( Engine.IsEditorHint() || target == null || settings == null )
		{
			return;
		}

		var d = (float) delta;

		UpdateInput( d );

		// Positive pitch looks down on the target from above.
		pitch = Mathf.Clamp( pitch, settings.minPitch, settings.maxPitch );

		var smoothedYaw = Smoothing.ApplyDegrees( settings.yawSmoothing, yaw, d );
		var smoothedPitch = Smoothing.Apply( settings.pitchSmoothing, pitch, d );

		var yawRotation = new Quaternion( Vector3.Up, Mathf.DegToRad( smoothedYaw ) );
		var rotation = yawRotation * new Quaternion( Vector3.Right, Mathf.DegToRad( -smoothedPitch ) );

		var targetPosition = target.GlobalPosition + settings.offset;

		if ( targetOffset != null )
		{
			targetPosition += Vector3.Up * targetOffset.nextY + yawRotation * Vector3.Forward * targetOffset.nextZ;
		}

		targetPosition = Smoothing.Apply( settings.targetFollowSmoothing, targetPosition, d );

		var distanceForPitch = settings.distanceForPitch == null ? 1 : settings.distanceForPitch.Sample( settings.GetNormalizedPitch( smoothedPitch ) );
		var distance = distanceForPitch * settings.distanceScale;

		GlobalBasis = new Basis( rotation );
		GlobalPosition = targetPosition + rotation * Vector3.Back * distance;
	}
}
