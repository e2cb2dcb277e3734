/*
 * Activates the manager's slot for one virtual camera. If no slot exists and creation is enabled,
 * it first creates one as a child of the manager. An editor button renames this node after the
 * camera.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class SetActiveCamera:CameraSlotSelector
{
	[Export]
	public VirtualCamera? virtualCamera = default(VirtualCamera?);

	[ExportGroup("Create Slot")]
	[Export]
	public bool createSlotIfNotPresent = true;

	[Export]
	public SelectorFlag[]? slotFlags;

	[ExportToolButton("Set Reference Name")]
	public Callable setReferencedNameButton
	=> Callable.From
			(
				() =>
				{

					if( virtualCamera == null )
					{
						Name = "Set Active Camera (nothing)";
						return;
					}

					Name = "Set Active Camera " + virtualCamera.Name;
				}
			);
	

	public override CameraSlot? GetCameraSlot()
	{
		var manager = CameraManager.Get();

		var cameraSlot = manager.GetSlot( virtualCamera );

		// If no slot is found and creation is turned off, null is returned and passed on to
		// SetActiveSlot.
		if( cameraSlot == null && createSlotIfNotPresent )
		{
			cameraSlot = Nodes.CreateChild<CameraSlot>( manager, null );
			cameraSlot.camera = virtualCamera;
			// Without slotFlags the new slot keeps its own empty flags, so flag lookups can read it.
			cameraSlot.flags = slotFlags ?? cameraSlot.flags;

			manager.RefreshSlots( true );
		}

		return cameraSlot;
	}
}
