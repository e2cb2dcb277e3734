using Godot;

namespace Welnevio;

/// <summary>
/// How long a tween runs and how its linear phase is eased.
/// </summary>
[Tool]
[GlobalClass]
public abstract partial class TweenType:Resource
{
	public abstract float GetTweenDuration();

	/// <summary>
	/// Maps the linear phase 0..1 of the tween's span to the blend amount between start and end.
	/// </summary>
	public abstract float GetTweenPhaseForPhase( float phase );
}
