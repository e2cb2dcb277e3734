using Godot;

namespace Welnevio;

/// <summary>
/// Exponential smoothing set per frame: smoothing is the share of the remaining distance that is
/// still left after one frame at 60 frames per second. Other frame rates take the same time, as
/// the per-frame share is raised to the number of 60 fps frames that the delta spans.
/// </summary>
[Tool]
[GlobalClass]
public partial class FrameSmoothing:Smoothing
{
	const float ReferenceFrameRate = 60.0f;

	/// <summary>
	/// 0 follows at once; values toward 1 follow ever slower.
	/// </summary>
	[Export( PropertyHint.Range, "0,1" )]
	public float smoothing = 0.5f;

	protected override float _ComputeInterpolationAmount( float delta )
	{
		// Example: smoothing 0.5 at 30 fps (delta 1/30) leaves 0.5² = 0.25, so the amount is 0.75.
		return 1.0f - Mathf.Pow( Mathf.Clamp( smoothing, 0, 1 ), delta * ReferenceFrameRate );
	}
}
