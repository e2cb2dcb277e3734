using Godot;

namespace Welnevio;

/// <summary>
/// A value over time: the curve is stretched over duration seconds, starts after delay seconds and
/// is multiplied by scaleY. Each of the three can be randomized; Randomize draws one set of
/// offsets (x: duration, y: scaleY, z: delay) that the other methods take.
/// </summary>
[Tool]
[GlobalClass]
public partial class AnimationCurve:Resource
{
	[Export]
	public float duration = 0.5f;

	[Export]
	public float durationRandomization = 0.0f;

	[Export]
	public float delay = 0.0f;

	[Export]
	public float delayRandomization = 0.0f;

	/// <summary>
	/// Sampled over its whole domain. Without a curve the value rises linearly from 0 to 1.
	/// </summary>
	[Export]
	public Curve curve;

	[Export]
	public float scaleY = 1.0f;

	[Export]
	public float scaleYRandomization = 0.0f;

	/// <summary>
	/// Draws offsets in ± each randomization: x for the duration, y for scaleY, z for the delay.
	/// </summary>
	public Vector3 Randomize( RandomEngine random = null )
	{
		random = RandomEngine.CreateIfNull( random );

		return new Vector3
		(
			random.Polar( durationRandomization ),
			random.Polar( scaleYRandomization ),
			random.Polar( delayRandomization )
		);
	}

	public float GetRandomizedDuration( Vector3 randomization )
	{
		return Mathf.Max( 0, duration + randomization.X );
	}

	float GetRandomizedDelay( Vector3 randomization )
	{
		return Mathf.Max( 0, delay + randomization.Z );
	}

	/// <summary>
	/// The time at which the curve has run out: delay plus duration.
	/// </summary>
	public float GetRandomizedEndTime( Vector3 randomization )
	{
		return GetRandomizedDelay( randomization ) + GetRandomizedDuration( randomization );
	}

	/// <summary>
	/// The value at the given time in seconds. Before the delay the curve's first value holds, after
	/// the end its last value.
	/// </summary>
	public float Sample( float time, Vector3 randomization = default( Vector3 ) )
	{
		var start = GetRandomizedDelay( randomization );
		var length = GetRandomizedDuration( randomization );

		var phase = length <= 0 ? ( time >= start ? 1 : 0 ) : ( time - start ) / length;

		return Sample( phase, randomization.X, randomization.Y, randomization.Z );
	}

	/// <summary>
	/// The value at a phase of the run from the delay (0) to the end (1), for callers that drive the
	/// curve over a span of their own. rx and rz (duration, delay) only stretch the run in time.
	/// </summary>
	public float Sample( float phase, float rx, float ry, float rz )
	{
		phase = Mathf.Clamp( phase, 0, 1 );

		var value = curve == null ? phase : curve.Sample( Mathf.Lerp( curve.MinDomain, curve.MaxDomain, phase ) );

		return value * ( scaleY + ry );
	}
}
