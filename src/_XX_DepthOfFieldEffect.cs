/*
 * A post-process effect for far depth-of-field blur on a WorldEnvironment's
 * CameraAttributesPractical. Apply blends the environment's current distance, transition and blur
 * amount toward this effect's values by amount. TakeFrom copies the environment's values back into
 * the effect.
 */
using Godot;

namespace Welnevio;

/// <summary>
/// Far blur through the WorldEnvironment's CameraAttributesPractical, which is created when
/// missing.
/// </summary>
[Tool]
[GlobalClass]
public partial class _XX_DepthOfFieldEffect:PostProcessVolumeEffect
{
	[Export] public float farDistance = 10.0f;
	[Export] public float farTransition = 5.0f;
	[Export( PropertyHint.Range, "0,1" )]
	public float blurAmount = 0.1f;

	public override void Apply( WorldEnvironment environment, float amount )
	{
		var attributes = environment.CameraAttributes as CameraAttributesPractical;

		if ( attributes == null )
		{
			// The new attributes are stored on the environment, so later Apply and TakeFrom calls
			// work on the same object.
			attributes = new CameraAttributesPractical();
			environment.CameraAttributes = attributes;
		}

		// The enabled flag is copied as it is and not blended, so any amount above zero still
		// switches blur fully on or off.
		attributes.DofBlurFarEnabled = enabled;
		// Example: with a current distance of 20, farDistance 10 and amount 0.5, the result is 15;
		// amount 1 gives exactly farDistance.
		attributes.DofBlurFarDistance = Mathf.Lerp( attributes.DofBlurFarDistance, farDistance, amount );
		attributes.DofBlurFarTransition = Mathf.Lerp( attributes.DofBlurFarTransition, farTransition, amount );
		attributes.DofBlurAmount = Mathf.Lerp( attributes.DofBlurAmount, blurAmount, amount );
	}

	public override void TakeFrom( WorldEnvironment environment )
	{
		// Without attributes the environment has the defaults of new ones, far blur off.
		var attributes = environment.CameraAttributes as CameraAttributesPractical ?? new CameraAttributesPractical();

		enabled = attributes.DofBlurFarEnabled;
		farDistance = attributes.DofBlurFarDistance;
		farTransition = attributes.DofBlurFarTransition;
		blurAmount = attributes.DofBlurAmount;
	}
}
