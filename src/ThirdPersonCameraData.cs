using Godot;

namespace Welnevio;

/// <summary>
/// The camera input for one kind of device (chosen by deviceSelector): sensors that turn the camera
/// left/right (yaw) and up/down (pitch), and a scale for their values.
/// </summary>
[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/SensorGroup.svg" )]
public partial class ThirdPersonCameraData:Resource
{
	[Export]
	public SensorDeviceSelector deviceSelector;

	[Export]
	public Sensor yawLeft;

	[Export]
	public Sensor yawRight;

	[Export]
	public Sensor pitchUp;

	[Export]
	public Sensor pitchDown;

	[Export]
	public float inputScale = 1.0f;
}
