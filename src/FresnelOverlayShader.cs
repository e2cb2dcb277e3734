/*
 * A static table of the fresnel overlay shader resource and its uniform names, read by
 * FresnelOverlayMaterial's constructor.
 */
using Godot;

namespace Welnevio;

public class FresnelOverlayShader
{	
	public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/FresnelOverlay/FresnelOverlay.gdshader" );
	public static readonly ColorPropertyName albedo = ColorPropertyName.Create( "albedo" );
	public static readonly FloatPropertyName grow = FloatPropertyName.Create( "grow" );
	public static readonly FloatPropertyName fresnelSharpness = FloatPropertyName.Create( "fresnelSharpness" );
	public static readonly FloatPropertyName fresnelMultiply = FloatPropertyName.Create( "fresnelMultiply" );
	public static readonly FloatPropertyName fresnelOffset = FloatPropertyName.Create( "fresnelOffset" );
	/// <summary>
	/// The uniform string is texture_albedo in snake case while the field is textureAlbedo, so a
	/// change to the shader's sampler name has to be made in this string.
	/// </summary>
	public static readonly Sampler2DPropertyName textureAlbedo = Sampler2DPropertyName.Create( "texture_albedo" );
}
