using Godot;

namespace Welnevio;

/// <summary>
/// Animates one transform member of a node: the member becomes its value at the start of the
/// animation plus offset times the curve's sample.
/// </summary>
[Tool]
[GlobalClass]
public partial class TransformCurve:AnimationCurve, Animator
{
	[Export( PropertyHint.Enum, TransformTargets.EnumHint )]
	public int transformTarget = TransformTargets.Position;

	/// <summary>
	/// Added to the start value, scaled by the sample. Rotation offsets are in degrees.
	/// </summary>
	[Export]
	public Vector3 offset = Vector3.Up;

	public string animationMember => TransformTargets.GetMemberName( transformTarget );

	// A curve is shared data and keeps no run state: AnimateTransform asks the AnimationManager
	// whether the curve still animates its member before each Apply, so the notifications need no
	// work here.
	public void OnAnimatorStart(){}
	public void OnAnimatorEnd(){}
	public void OnAnimatorCancel(){}

	public void Apply( float time, Node3D target, Vector3 randomization, Vector3 startValue )
	{
		var value = Sample( time, randomization );
		TransformTargets.Set( target, transformTarget, startValue + offset * value );
	}
}
