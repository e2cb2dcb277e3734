/*
 * Triggering this action finds a camera slot through the camera manager and hands it the
 * configured camera effect. It does nothing without a manager and logs an error when no slot is
 * found.
 */
using Godot;
using static Welnevio.ActionTargets;
using System;

namespace Welnevio;

[Tool, GlobalClass]
public partial class PlayCameraEffect:Action
{
	[Export()]
	public CameraEffect cameraEffect;
	
	[Export()]
	public bool useActiveCameraSlot = true;

	[ExportGroup("Other Camera Slot")]
	[Export()]
	public CameraSlot cameraSlot;
	
	[Export()]
	public VirtualCamera camera;

	[Export()]
	public Selector cameraSlotSelector;
	
	[Export()]
	public int cameraSlotIndex = -1;

	protected override void _OnTrigger()
	{
		var manager = CameraManager.Get();

		if( manager == null )
		{
			return;
		}

		// The lookup falls through in order: the active or assigned slot, then the slot holding
		// camera, then the index unless it is -1, and only then the selector.
		var slot = useActiveCameraSlot ? manager.activeSlot : cameraSlot;

		if( slot == null && camera != null )
		{
			slot = manager.GetSlot( camera );
		}

		if( slot == null )
		{
			if( cameraSlotIndex != -1 )
			{
				slot = manager.GetSlot( cameraSlotIndex );
			}
			else if( cameraSlotSelector != null )
			{
				slot = manager.GetFromDirectChildren<CameraSlot>( cameraSlotSelector );
			}
		}
		
		if( slot == null )
		{		
			this.LogError( "No camera slot found" );
			return;
		}
		
		slot.SetCameraEffect( cameraEffect );		
	}
}
