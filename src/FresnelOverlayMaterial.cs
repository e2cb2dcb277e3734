/*
 * Binds a material to the fresnel overlay shader. The constructor takes the cached shader from
 * FresnelOverlayShader and wraps its colour, four float uniforms and one texture in typed
 * properties on this instance. Unlike the outline materials, it declares no cached preset.
 */
using Godot;

namespace Welnevio;

[Tool]
public partial class FresnelOverlayMaterial:CustomMaterial
{	
	public readonly CustomMaterialProperty<Color> albedo;
	public readonly CustomMaterialProperty<float> grow;
	public readonly CustomMaterialProperty<float> fresnelSharpness;
	public readonly CustomMaterialProperty<float> fresnelMultiply;
	public readonly CustomMaterialProperty<float> fresnelOffset;
	/// <summary>
	/// Built from a Sampler2DPropertyName, so its type argument is Texture2D rather than a numeric
	/// type.
	/// </summary>
	public readonly CustomMaterialProperty<Texture2D> textureAlbedo;
	
	public FresnelOverlayMaterial()
	{
		Shader = FresnelOverlayShader.shader.Get();
		albedo = new CustomMaterialProperty<Color>( this, FresnelOverlayShader.albedo );
		grow = new CustomMaterialProperty<float>( this, FresnelOverlayShader.grow );
		fresnelSharpness = new CustomMaterialProperty<float>( this, FresnelOverlayShader.fresnelSharpness );
		fresnelMultiply = new CustomMaterialProperty<float>( this, FresnelOverlayShader.fresnelMultiply );
		fresnelOffset = new CustomMaterialProperty<float>( this, FresnelOverlayShader.fresnelOffset );
		textureAlbedo = new CustomMaterialProperty<Texture2D>( this, FresnelOverlayShader.textureAlbedo );
	}
	
}
