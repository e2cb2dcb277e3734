/*
 * A static registry for the scan gradient shader, holding the cached shader resource and fifteen
 * typed uniform names. ScanGradientMaterial passes these names to its property wrappers. Each
 * name's class (Color, Float, Vector3 or Sampler2D) matches the value type the material wraps it
 * with.
 */
using Godot;

namespace Welnevio;

public class ScanGradientShader
{	
	public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/ScanGradient/ScanGradient.gdshader" );

	public static readonly ColorPropertyName albedo = ColorPropertyName.Create( "albedo" );
	public static readonly FloatPropertyName grow = FloatPropertyName.Create( "grow" );
	public static readonly FloatPropertyName range = FloatPropertyName.Create( "range" );
	public static readonly FloatPropertyName offset = FloatPropertyName.Create( "offset" );
	public static readonly FloatPropertyName rangeWobble = FloatPropertyName.Create( "rangeWobble" );
	public static readonly FloatPropertyName rangeWobbleDuration = FloatPropertyName.Create( "rangeWobbleDuration" );
	public static readonly FloatPropertyName offsetWobble = FloatPropertyName.Create( "offsetWobble" );
	public static readonly FloatPropertyName offsetWobbleDuration = FloatPropertyName.Create( "offsetWobbleDuration" );
	public static readonly FloatPropertyName noiseScale = FloatPropertyName.Create( "noiseScale" );
	/// <summary>
	/// This is the only Vector3 name here, which is why noiseOffset is the one Vector3 wrapper in
	/// ScanGradientMaterial.
	/// </summary>
	public static readonly Vector3PropertyName noiseOffset = Vector3PropertyName.Create( "noiseOffset" );
	public static readonly FloatPropertyName noiseAmount = FloatPropertyName.Create( "noiseAmount" );
	public static readonly FloatPropertyName rgbScale = FloatPropertyName.Create( "rgbScale" );
	public static readonly FloatPropertyName alphaScale = FloatPropertyName.Create( "alphaScale" );
	/// <summary>
	/// texture_albedo is in snake case, while the other sampler, scanTexture, keeps camel case. The
	/// string, not the C# field name, is what names the uniform.
	/// </summary>
	public static readonly Sampler2DPropertyName textureAlbedo = Sampler2DPropertyName.Create( "texture_albedo" );
	public static readonly Sampler2DPropertyName scanTexture = Sampler2DPropertyName.Create( "scanTexture" );
}
