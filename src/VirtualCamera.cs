using Godot;

namespace Welnevio;

/// <summary>
/// A camera pose that the CameraManager can put its real Camera3D at: this node's global position
/// and rotation, looking along its forward (-Z), with fov degrees of vertical field of view.
/// </summary>
[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/VirtualCamera3DSlot.svg" )]
public partial class VirtualCamera:Node3D
{
	[Export( PropertyHint.Range, "1,179" )]
	public float fov = 65.0f;

	public virtual Vector3 GetCameraPosition()
	{
		return GlobalPosition;
	}

	public virtual Quaternion GetCameraRotation()
	{
		return GlobalBasis.GetRotationQuaternion();
	}

	public virtual float GetCameraFOV()
	{
		return fov;
	}
}
