/*
 * Collects the cached outline shader and its eight uniform names as static fields, which
 * OutlineMaterial reads when constructing. These names repeat the first eight of
 * FancyOutlineShader with identical strings. They are still separate objects, tied to a different
 * shader resource.
 */
using Godot;

namespace Welnevio;

public class OutlineShader
{	
	public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/Outline/Outline.gdshader" );
	public static readonly ColorPropertyName albedo = ColorPropertyName.Create( "albedo" );
	public static readonly FloatPropertyName size = FloatPropertyName.Create( "size" );
	public static readonly FloatPropertyName sizeCloseScale = FloatPropertyName.Create( "sizeCloseScale" );
	public static readonly FloatPropertyName sizeFarScale = FloatPropertyName.Create( "sizeFarScale" );
	public static readonly FloatPropertyName closeDistance = FloatPropertyName.Create( "closeDistance" );
	public static readonly FloatPropertyName farDistance = FloatPropertyName.Create( "farDistance" );
	public static readonly FloatPropertyName opacityModulationStrength = FloatPropertyName.Create( "opacityModulationStrength" );
	/// <summary>
	/// The two opacity modulation strings here are also used by OverlayShader.
	/// </summary>
	public static readonly FloatPropertyName opacityModulationDuration = FloatPropertyName.Create( "opacityModulationDuration" );
}
