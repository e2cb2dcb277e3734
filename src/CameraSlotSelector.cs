/*
 * A trigger action that hands the camera manager whatever slot GetCameraSlot returns. By default
 * that is the slot that is already active.
 */
using Godot;
using System;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SetActiveVirtualCamera3D.svg")]
public partial class CameraSlotSelector:Action
{
	public virtual CameraSlot? GetCameraSlot()
	{
		return CameraManager.Get().activeSlot;
	}

	protected override void _OnTrigger()
	{
		var manager = CameraManager.Get();

		manager.SetActiveSlot( GetCameraSlot() );
	}
}
