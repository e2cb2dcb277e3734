using Godot;

namespace Welnevio;

/// <summary>
/// A tween of a fixed duration, eased by a curve sampled over its domain. Without a curve the
/// blend is linear.
/// </summary>
[Tool]
[GlobalClass]
public partial class TweenTimeCurve:TweenType
{
	public static TweenTimeCurve defaultCurve = new TweenTimeCurve();

	[Export]
	public float duration = 0.5f;

	[Export]
	public Curve curve;

	public override float GetTweenDuration()
	{
		return duration;
	}

	public override float GetTweenPhaseForPhase( float phase )
	{
		if ( curve == null )
		{
			return phase;
		}

		return curve.Sample( Mathf.Lerp( curve.MinDomain, curve.MaxDomain, phase ) );
	}
}
