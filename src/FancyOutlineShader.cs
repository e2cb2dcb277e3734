/*
 * Holds, as static fields, the cached fancy outline shader and one typed name object per shader
 * uniform. FancyOutlineMaterial reads them to set its Shader and build its property wrappers. The
 * string passed to each Create call is the uniform name; renaming a C# field here leaves that
 * string, and so the uniform, unchanged.
 */
using Godot;

namespace Welnevio;

public class FancyOutlineShader
{	
	/// <summary>
	/// There is one CachedResource for the whole program, and each material constructor calls Get
	/// on it rather than holding its own copy of the path.
	/// </summary>
	public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/FancyOutline/FancyOutline.gdshader" );
	public static readonly ColorPropertyName albedo = ColorPropertyName.Create( "albedo" );
	public static readonly FloatPropertyName size = FloatPropertyName.Create( "size" );
	public static readonly FloatPropertyName sizeCloseScale = FloatPropertyName.Create( "sizeCloseScale" );
	public static readonly FloatPropertyName sizeFarScale = FloatPropertyName.Create( "sizeFarScale" );
	public static readonly FloatPropertyName closeDistance = FloatPropertyName.Create( "closeDistance" );
	public static readonly FloatPropertyName farDistance = FloatPropertyName.Create( "farDistance" );
	public static readonly FloatPropertyName opacityModulationStrength = FloatPropertyName.Create( "opacityModulationStrength" );
	public static readonly FloatPropertyName opacityModulationDuration = FloatPropertyName.Create( "opacityModulationDuration" );
	/// <summary>
	/// The three scan line names exist only here and in FancyOutlineMaterial. OutlineShader
	/// declares the other eight names of this list but not these.
	/// </summary>
	public static readonly FloatPropertyName scanLineAmount = FloatPropertyName.Create( "scanLineAmount" );
	public static readonly FloatPropertyName scanLineDivisions = FloatPropertyName.Create( "scanLineDivisions" );
	public static readonly FloatPropertyName scanLineSpeed = FloatPropertyName.Create( "scanLineSpeed" );
}
