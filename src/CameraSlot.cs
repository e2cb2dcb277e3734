/*
 * A camera slot action that pairs one virtual camera with a target priority. Each Update advances
 * or drops an optional camera effect, then eases the smoothed priority toward the target using the
 * manager's smoothing settings. The getters report the camera's position, rotation and FOV with
 * any running effect's offsets added. Triggering asks the parent manager to make this slot active.
 */
using Godot;
using System;

namespace Welnevio;

[Tool]
[Icon("res://addons/welnevio_action_library/Icons/VirtualCamera3DSlot.svg")]
[GlobalClass]
public partial class CameraSlot:Action
{
	Smoother smoother = new Smoother();

	[Export]
	public VirtualCamera? camera = default(VirtualCamera?);

	[Export]
	public float priority = 0;

	[Export]
	public SelectorFlag[] flags = Array.Empty<SelectorFlag>();

	CameraEffectRunner? cameraEffectRunner = default(CameraEffectRunner?);

	float _effectTimePosition = 0;
	/// <summary>
	/// Only Update changes this, so smoothedPriority reads 0 until the first Update, whatever
	/// priority is set.
	/// </summary>
	float _smoothedPriority = 0;

	public float smoothedPriority => _smoothedPriority;

	public void Update( double delta, CameraManager manager )
	{
		if( cameraEffectRunner != null )
		{
			// A finished runner is dropped without a last Update, and its offsets stop applying to
			// the getters.
			if( cameraEffectRunner.isFinished )
			{
				cameraEffectRunner = null;
			}

			else
			{
				cameraEffectRunner.Update();
			}
		}

		_smoothedPriority = smoother.SmoothWithCoefficient( _smoothedPriority, priority, manager.safeSmoothing, (float) delta, manager.smoothStepDelta );
	}

	public void SetCameraEffect( CameraEffect effect )
	{
		// Any running effect is replaced here, even if it is unfinished.
		cameraEffectRunner = new CameraEffectRunner( effect );
	}

	public Vector3 GetCameraPosition()
	{
		if( camera == null )
		{
			return Vector3.Zero;
		}

		if( cameraEffectRunner == null )
		{
			return camera.GetCameraPosition();
		}

		// The effect position goes through GetGlobalOffset with the camera first, instead of being
		// added raw.
		var offset = Node3DExtensions.GetGlobalOffset( camera, cameraEffectRunner.position );

		return camera.GetCameraPosition() + offset;
	}

	public Quaternion GetCameraRotation()
	{
		if( camera == null )
		{
			return Quaternion.Identity;
		}

		if( cameraEffectRunner == null )
		{
			return camera.GetCameraRotation();
		}

		var rotationOffset = cameraEffectRunner.rotation;

		// The effect rotation is multiplied on the right of the camera rotation.
		var rotation = camera.GetCameraRotation() * rotationOffset;

		return rotation;
	}

	public float GetCameraFOV()
	{
		if( camera == null )
		{
			// Without a camera the slot reports an FOV of 65, a zero position and an identity
			// rotation.
			return 65;
		}

		if( cameraEffectRunner == null )
		{
			return camera.GetCameraFOV();
		}

		return camera.GetCameraFOV() + cameraEffectRunner.fov;
	}

	
	protected override void _OnTrigger()
	{
		var m = GetParent<CameraManager>();

		if( m == null )
		{
			return;
		}


		m.SetActiveSlot( this );
	}
}
