/*
 * A selector that activates the slot set in its exported field.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class SetActiveCameraSlot:CameraSlotSelector
{
	[Export]
	public CameraSlot? slot = default(CameraSlot?);

	public override CameraSlot? GetCameraSlot()
	{
		return slot;
	}
}
