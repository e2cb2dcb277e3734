/*
 * Holds the dilation shader resource and its uniform names once, so every DilationDrawerMaterial
 * binds its properties to the same parameters.
 */
using Godot;

namespace Welnevio;

/// <summary>
/// Uniform names for DilationDrawerMaterial; they must match the shader file.
/// </summary>
public class DilationDrawerShader
{
	/// <summary>
	/// Loaded on the first Get and shared by every material after that.
	/// </summary>
	public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Baking/DilationDrawer.gdshader" );
	/// <summary>
	/// Each name must match a uniform in the shader file exactly.
	/// </summary>
	public static readonly Sampler2DPropertyName textureAlbedo = Sampler2DPropertyName.Create( "textureAlbedo" );
	public static readonly Vector2PropertyName resolution = Vector2PropertyName.Create( "resolution" );
	public static readonly FloatPropertyName maxRadius = FloatPropertyName.Create( "maxRadius" );
	public static readonly FloatPropertyName alphaTreshold = FloatPropertyName.Create( "alphaTreshold" );
	public static readonly FloatPropertyName assignedColorAlphaMinimum = FloatPropertyName.Create( "assignedColorAlphaMinimum" );
	public static readonly FloatPropertyName genericAlphaOffset = FloatPropertyName.Create( "genericAlphaOffset" );
	public static readonly FloatPropertyName amount = FloatPropertyName.Create( "amount" );
}
