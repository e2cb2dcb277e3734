/*
 * Blends the world environment's glow values toward this effect's values by amount, and TakeFrom
 * copies the current values back in. With amount 0.5, a current intensity of 0.4 moves to 0.6.
 * Both methods do nothing when the environment has no Environment resource.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class GlowEffect:PostProcessVolumeEffect
{
	[Export] public float intensity = 0.8f;
	[Export] public float strength = 1.0f;
	[Export] public float bloom = 0.0f;
	[Export] public float hdrThreshold = 1.0f;

	public override void Apply( WorldEnvironment environment, float amount )
	{
		var env = environment.Environment;

		if ( env == null )
		{
			return;
		}

		// The enabled flag switches at once, whatever the amount.
		env.GlowEnabled = enabled;
		env.GlowIntensity = Mathf.Lerp( env.GlowIntensity, intensity, amount );
		env.GlowStrength = Mathf.Lerp( env.GlowStrength, strength, amount );
		env.GlowBloom = Mathf.Lerp( env.GlowBloom, bloom, amount );
		env.GlowHdrThreshold = Mathf.Lerp( env.GlowHdrThreshold, hdrThreshold, amount );
	}

	public override void TakeFrom( WorldEnvironment environment )
	{
		var env = environment.Environment;

		if ( env == null )
		{
			return;
		}

		enabled = env.GlowEnabled;
		intensity = env.GlowIntensity;
		strength = env.GlowStrength;
		bloom = env.GlowBloom;
		hdrThreshold = env.GlowHdrThreshold;
	}
}
