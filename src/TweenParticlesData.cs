/*
 * Holds four emission values of a GpuParticles3D so they can be read from a node, blended and
 * written back: CopyFrom captures them, LerpTo blends two sets into a third, and CopyTo applies
 * the result.
 */
using Godot;

namespace Welnevio;

/// <summary>
/// The blendable emission settings of a GpuParticles3D, as tweened by TweenParticles.
/// </summary>
[Tool]
[GlobalClass]
public partial class TweenParticlesData:Resource
{
	[Export( PropertyHint.Range, "0,1" )]
	public float amountRatio = 1.0f;

	[Export]
	public float speedScale = 1.0f;

	[Export( PropertyHint.Range, "0,1" )]
	public float explosiveness = 0.0f;

	[Export( PropertyHint.Range, "0,1" )]
	public float randomness = 0.0f;

	public TweenParticlesData Clone( bool deep )
	{
		return Duplicate( deep ) as TweenParticlesData;
	}

	public void CopyFrom( GpuParticles3D particles )
	{
		amountRatio = particles.AmountRatio;
		// SpeedScale is a double on the node; it is narrowed to float here and widened again in
		// CopyTo.
		speedScale = (float) particles.SpeedScale;
		explosiveness = particles.Explosiveness;
		randomness = particles.Randomness;
	}

	public void CopyTo( GpuParticles3D particles )
	{
		particles.AmountRatio = amountRatio;
		particles.SpeedScale = speedScale;
		particles.Explosiveness = explosiveness;
		particles.Randomness = randomness;
	}

	public static void LerpTo( TweenParticlesData from, TweenParticlesData to, float phase, TweenParticlesData output )
	{
		// Mathf.Lerp does not clamp, so a phase outside 0..1 extrapolates; for example amountRatio
		// 0.2 to 1.0 at phase 0.5 gives 0.6.
		output.amountRatio = Mathf.Lerp( from.amountRatio, to.amountRatio, phase );
		output.speedScale = Mathf.Lerp( from.speedScale, to.speedScale, phase );
		output.explosiveness = Mathf.Lerp( from.explosiveness, to.explosiveness, phase );
		output.randomness = Mathf.Lerp( from.randomness, to.randomness, phase );
	}
}
