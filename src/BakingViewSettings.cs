using Godot;

namespace Welnevio;

/// <summary>
/// Where a baker camera looks from. The camera sits at bakingRotation * (0, 0, distance) around
/// the target's centre and looks at it; a quad rotated by bakingRotation faces it.
/// </summary>
[Tool]
[GlobalClass]
public partial class BakingViewSettings:Resource
{
	public enum RotationMode
	{
		Yaw_Pitch,
		Quaternion
	}

	[Export] public _XX_BakingFDSettings fovDistance;
	[Export] public RotationMode rotationMode;
	[Export] public float yaw;
	[Export] public float pitch;

	/// <summary>
	/// The view rotation (world to camera), the inverse of the camera's rotation.
	/// </summary>
	[Export] public Quaternion rotationQuaternion = Quaternion.Identity;

	/// <summary>
	/// The camera's rotation. Yaw turns around Y; pitch 90 looks down from above, -90 up from
	/// below.
	/// </summary>
	public Quaternion bakingRotation
	{
		get
		{
			if ( rotationMode == RotationMode.Quaternion )
			{
				return rotationQuaternion.Inverse();
			}

			var yawRotation = new Quaternion( Vector3.Up, Mathf.DegToRad( yaw ) );
			var pitchRotation = new Quaternion( Vector3.Right, Mathf.DegToRad( -pitch ) );

			return yawRotation * pitchRotation;
		}
	}
}
