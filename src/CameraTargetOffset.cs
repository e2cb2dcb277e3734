using Godot;

namespace Welnevio;

/// <summary>
/// Moves a camera's look target with the character's forward motion: SetMovingForward(0..1) sets
/// nextY and nextZ between the min and max offsets, and the camera reads them.
/// </summary>
[Tool]
[GlobalClass]
public partial class CameraTargetOffset:Node
{
	[Export]
	public float cameraTargetMinOffsetY = 0.0f;

	[Export]
	public float cameraTargetMaxOffsetY = 0.0f;

	[Export]
	public float cameraTargetMinOffsetZ = 0.0f;

	[Export]
	public float cameraTargetMaxOffsetZ = 1.0f;

	public float nextY = 0.0f;
	public float nextZ = 0.0f;

	public virtual void SetMovingForward( float movingForward )
	{
		nextZ = Mathf.Lerp( cameraTargetMinOffsetZ, cameraTargetMaxOffsetZ, movingForward );
		nextY = Mathf.Lerp( cameraTargetMinOffsetY, cameraTargetMaxOffsetY, movingForward );
	}
}
