/*
 * Binds a material to the overlay shader. It sets Shader from OverlayShader's cache and wraps the
 * colour and two opacity modulation floats in typed properties on this instance; there is no
 * cached preset.
 */
using Godot;

namespace Welnevio;

[Tool]
public partial class OverlayMaterial:CustomMaterial
{	
	public readonly CustomMaterialProperty<Color> albedo;
	public readonly CustomMaterialProperty<float> opacityModulationStrength;
	public readonly CustomMaterialProperty<float> opacityModulationDuration;
	
	public OverlayMaterial()
	{
		Shader = OverlayShader.shader.Get();
		albedo = new CustomMaterialProperty<Color>( this, OverlayShader.albedo );
		opacityModulationStrength = new CustomMaterialProperty<float>( this, OverlayShader.opacityModulationStrength );
		opacityModulationDuration = new CustomMaterialProperty<float>( this, OverlayShader.opacityModulationDuration );
	}
	
}
