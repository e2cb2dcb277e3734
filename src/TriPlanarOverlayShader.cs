/*
 * Holds the static shader cache and the six uniform names read by TriPlanarOverlayMaterial's
 * constructor.
 */
using Godot;

namespace Welnevio;

public class TriPlanarOverlayShader
{	
	public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/TriPlanarOverlay/TriPlanarOverlay.gdshader" );
	public static readonly ColorPropertyName albedo = ColorPropertyName.Create( "albedo" );
	/// <summary>
	/// Three of these strings use snake case while uvMovement uses camel case, so a uniform name
	/// cannot be inferred from the C# member name.
	/// </summary>
	public static readonly FloatPropertyName uvBlendSharpness = FloatPropertyName.Create( "uv_blend_sharpness" );
	public static readonly Vector3PropertyName uvScale = Vector3PropertyName.Create( "uv_scale" );
	public static readonly Vector3PropertyName uvOffset = Vector3PropertyName.Create( "uv_offset" );
	public static readonly Vector3PropertyName uvMovement = Vector3PropertyName.Create( "uvMovement" );
	public static readonly Sampler2DPropertyName textureAlbedo = Sampler2DPropertyName.Create( "texture_albedo" );
}
