/*
 * Asks the camera manager for the slot that matches its flag array.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class SetActiveCameraSlotByFlags:CameraSlotSelector
{
	[Export]
	public SelectorFlag[]? flags;

	public override CameraSlot? GetCameraSlot()
	{
		return CameraManager.Get().GetSlot( flags );
	}
}
