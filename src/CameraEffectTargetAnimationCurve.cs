/*
 * Pairs an animation curve with the single camera channel it drives and whether its sample may be
 * negated at random.
 */
using Godot;
using Welnevio;

namespace Welnevio;

public enum CameraEffectTargetType
{
	Position_X,
	Position_Y,
	Position_Z,
	Rotation_X,
	Rotation_Y,
	Rotation_Z,
	FOV
}

[Tool, GlobalClass]
public partial class CameraEffectTargetAnimationCurve:AnimationCurve
{
	[Export]
	public CameraEffectTargetType target = CameraEffectTargetType.Position_X;

	[Export()]
	public bool flipScaleYRandomly = false;
}
