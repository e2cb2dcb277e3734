using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class ConnectionPin:Node3D
{
	public static readonly Quaternion YawFlipRotation = Quaternion.FromEuler ( new Vector3 ( 0, 180, 0 ) / 180f * Mathf.Pi );

	public static void Connect( Node3D target, Node3D targetPin, Node3D sourcePin )
	{
		var rootRotation = target.GlobalQuaternion();
		var localConnectionRotation = targetPin.GlobalQuaternion().GetDifference ( rootRotation );
		var projection = sourcePin.GlobalForward();
		var up = sourcePin.GlobalUp();
		var newRotation = YawFlipRotation * localConnectionRotation;
		target.LookTowards ( projection, up, newRotation );

		var newPosition = sourcePin.GlobalPosition - targetPin.GlobalPosition;

		target.GlobalTranslate ( newPosition );
	}

	[Export]
	public bool updateAlways = false;

	[Export]
	public Node3D root;

	[Export]
	public float editorGizmoSize = 1;
  
	private float _editorGizmoSize = 1;
	
	[Export]
	public bool moveToMinX = false;
 
	[Export]
	public bool moveToMaxX = false;

	[Export]
	public bool moveToMinY = false;
 
	[Export]
	public bool moveToMaxY = false;

	[Export]
	public bool moveToMinZ = false;
 
	[Export]
	public bool moveToMaxZ = false;
}
