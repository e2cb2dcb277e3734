/*
 * Moves a WorldEnvironment's fog toward this effect's colour, density and sky affect by amount. It
 * can also copy those settings back from an environment.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class FogEffect:PostProcessVolumeEffect
{
	[Export] public Color color = new Color( 0.5f, 0.6f, 0.7f );
	[Export] public float density = 0.01f;
	[Export( PropertyHint.Range, "0,1" )]
	public float skyAffect = 1.0f;

	public override void Apply( WorldEnvironment environment, float amount )
	{
		var env = environment.Environment;

		if ( env == null )
		{
			return;
		}

		// Fog on/off is not blended; it takes this effect's enabled at any amount.
		env.FogEnabled = enabled;
		env.FogLightColor = env.FogLightColor.Lerp( color, amount );
		// An amount of 0 keeps the current value, and 1 reaches this effect's value. For example,
		// density 0.05 toward 0.01 at 0.5 gives 0.03.
		env.FogDensity = Mathf.Lerp( env.FogDensity, density, amount );
		env.FogSkyAffect = Mathf.Lerp( env.FogSkyAffect, skyAffect, amount );
	}

	public override void TakeFrom( WorldEnvironment environment )
	{
		var env = environment.Environment;

		if ( env == null )
		{
			return;
		}

		enabled = env.FogEnabled;
		color = env.FogLightColor;
		density = env.FogDensity;
		skyAffect = env.FogSkyAffect;
	}
}
