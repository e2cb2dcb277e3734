using Godot;

namespace Welnevio;

/// <summary>
/// A free-flying debug camera, steered like the editor's 3D view while it is the CameraManager's
/// active debug camera: the mouse turns it while the right button is held, W/A/S/D move, Q/E go
/// down/up, and Shift moves faster. On activation it starts from the real camera's pose.
/// </summary>
[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/VirtualCamera3DSlot.svg" )]
public partial class EditorCamera:VirtualCamera
{
	[Export]
	public float moveSpeed = 5.0f;

	[Export]
	public float fastMoveMultiplier = 4.0f;

	/// <summary>
	/// Degrees per pixel of mouse motion.
	/// </summary>
	[Export]
	public float mouseSensitivity = 0.2f;

	float _yaw = 0;
	float _pitch = 0;

	bool IsActive()
	{
		var manager = CameraManager.Get();
		return manager != null && manager.debugCameraActive && manager.debugCamera == this;
	}

	public override void _Input( InputEvent inputEvent )
	{
		if ( Engine.IsEditorHint() || ! IsActive() )
		{
			return;
		}

		if ( inputEvent is InputEventMouseMotion motion && Input.IsMouseButtonPressed( MouseButton.Right ) )
		{
			_yaw -= motion.Relative.X * mouseSensitivity;
			_pitch = Mathf.Clamp( _pitch - motion.Relative.Y * mouseSensitivity, -89, 89 );
		}
	}

	static float Axis( Key negative, Key positive )
	{
		return ( Input.IsKeyPressed( positive ) ? 1 : 0 ) - ( Input.IsKeyPressed( negative ) ? 1 : 0 );
	}

	public override void _Process( double delta )
	{
		if ( Engine.IsEditorHint() )
		{
			return;
		}

		var manager = CameraManager.Get();

		if ( manager == null )
		{
			return;
		}

		// While inactive it follows the real camera, so on activation it starts where the view was.
		if ( ! IsActive() )
		{
			if ( manager.camera != null )
			{
				GlobalTransform = manager.camera.GlobalTransform;
				fov = manager.camera.Fov;

				var euler = GlobalBasis.GetEuler();
				_pitch = Mathf.RadToDeg( euler.X );
				_yaw = Mathf.RadToDeg( euler.Y );
			}

			return;
		}

		var rotation = Basis.FromEuler( new Vector3( Mathf.DegToRad( _pitch ), Mathf.DegToRad( _yaw ), 0 ) );
		GlobalBasis = rotation;

		var move = new Vector3( Axis( Key.A, Key.D ), Axis( Key.Q, Key.E ), Axis( Key.W, Key.S ) );
		var speed = moveSpeed * ( Input.IsKeyPressed( Key.Shift ) ? fastMoveMultiplier : 1 );

		GlobalPosition += rotation * move * speed * (float) delta;
	}
}
