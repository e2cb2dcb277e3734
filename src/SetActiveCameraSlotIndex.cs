/*
 * Asks the camera manager for the slot at a fixed, exported index.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class SetActiveCameraSlotIndex:CameraSlotSelector
{
	[Export]
	public int cameraSlotIndex = 0;
	
	public override CameraSlot? GetCameraSlot()
	{
		return CameraManager.Get().GetSlot( cameraSlotIndex );
	}
}
