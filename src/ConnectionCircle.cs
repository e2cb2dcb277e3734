#if TOOLS
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class ConnectionCircle:Node3D
{
	[Export]
	public float radius = 1.0f;
	private float _radius = -1;

	[Export( PropertyHint.Range, "2,64" )]
	public int divisions = 16;
	private int _divisions = -1;

	[Export]
	public bool updateAlways = false;

	[Export]
	public Node3D root;

	[Export]
	public float editorGizmoSize = 1;

	private float _editorGizmoSize = 1;

	public Pose GetLocalPose( int index )
	{
		var result = new Pose();

		var angle = index / (float)divisions * Mathf.Pi * 2.0f;

		result.rotation = Quaternion.FromEuler ( new Vector3 ( 0, -angle, 0 ) );
		result.position = result.rotation * Vector3.Forward * radius;

		return result;
	}

	public Pose GetGlobalPose( int index ) => this.GetLocalPose ( index ).ToGlobal ( this );
}
#endif
