/*
 * Triggering this action builds a screen shake as a new camera effect and sends it to a camera
 * slot. The slot is found the same way as in PlayCameraEffect, except that the active slot is off
 * by default.
 */
using Godot;
using static Welnevio.ActionTargets;
using System;

namespace Welnevio;

[Tool, GlobalClass]
public partial class ScreenShake:Action
{
	[Export()]
	public ScreenShakeSettings settings;

	[Export()]
	public bool useActiveCameraSlot = false;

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

		// The slot lookup order is the same: the active or assigned slot, then camera, then the
		// index unless it is -1, then the selector.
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

		// A new effect is built on every trigger, and its timeline and every curve's duration both
		// come from settings.duration.
		var effect = new CameraEffect();	
		effect.timeline = TimeLineManager.Ensure( settings.duration.timeLine );

		// One curve per axis, fading from full strength to 0, with a random sign on every update.
		var fade = new Curve();
		fade.AddPoint( new Vector2( 0, 1 ) );
		fade.AddPoint( new Vector2( 1, 0 ) );

		// Both curves share the single fade Curve instance and shake only X and Y position, each
		// scaled by that axis's strength.
		CameraEffectTargetAnimationCurve Shake( CameraEffectTargetType target, float scale )
		{
			return new CameraEffectTargetAnimationCurve
			{
				target = target, scaleY = scale, duration = settings.duration.seconds, curve = fade, flipScaleYRandomly = true
			};
		}

		effect.animations = [ Shake( CameraEffectTargetType.Position_X, settings.shakeX ), Shake( CameraEffectTargetType.Position_Y, settings.shakeY ) ];
		slot.SetCameraEffect( effect );		
	}
}
