/*
 * Binds a material to the scan gradient shader. The constructor sets Shader from
 * ScanGradientShader's cache and wraps the colour, range and offset with their wobble settings,
 * noise controls, RGB and alpha scales and two textures in typed properties on this instance. A
 * static preset refers to a saved resource of this type.
 */
using Godot;

namespace Welnevio;

[Tool]
public partial class ScanGradientMaterial:CustomMaterial
{	
		/// <summary>
		/// There is one field per member of ScanGradientShader, in the same order. The generic
		/// argument follows each name's kind: noiseOffset is a Vector3 wrapper, and the two sampler
		/// names become Texture2D wrappers.
		/// </summary>
		public readonly CustomMaterialProperty<Color> albedo;
public readonly CustomMaterialProperty<float> grow;
public readonly CustomMaterialProperty<float> range;
public readonly CustomMaterialProperty<float> offset;
public readonly CustomMaterialProperty<float> rangeWobble;
public readonly CustomMaterialProperty<float> rangeWobbleDuration;
public readonly CustomMaterialProperty<float> offsetWobble;
public readonly CustomMaterialProperty<float> offsetWobbleDuration;
public readonly CustomMaterialProperty<float> noiseScale;
public readonly CustomMaterialProperty<Vector3> noiseOffset;
public readonly CustomMaterialProperty<float> noiseAmount;
public readonly CustomMaterialProperty<float> rgbScale;
public readonly CustomMaterialProperty<float> alphaScale;
public readonly CustomMaterialProperty<Texture2D> textureAlbedo;
public readonly CustomMaterialProperty<Texture2D> scanTexture;
	
	public ScanGradientMaterial()
	{
		// Shader is set from the shared cache before any wrapper is created.
		Shader = ScanGradientShader.shader.Get();
		albedo = new CustomMaterialProperty<Color>( this, ScanGradientShader.albedo );
		grow = new CustomMaterialProperty<float>( this, ScanGradientShader.grow );
		range = new CustomMaterialProperty<float>( this, ScanGradientShader.range );
		offset = new CustomMaterialProperty<float>( this, ScanGradientShader.offset );
		rangeWobble = new CustomMaterialProperty<float>( this, ScanGradientShader.rangeWobble );
		rangeWobbleDuration = new CustomMaterialProperty<float>( this, ScanGradientShader.rangeWobbleDuration );
		offsetWobble = new CustomMaterialProperty<float>( this, ScanGradientShader.offsetWobble );
		offsetWobbleDuration = new CustomMaterialProperty<float>( this, ScanGradientShader.offsetWobbleDuration );
		noiseScale = new CustomMaterialProperty<float>( this, ScanGradientShader.noiseScale );
		noiseOffset = new CustomMaterialProperty<Vector3>( this, ScanGradientShader.noiseOffset );
		noiseAmount = new CustomMaterialProperty<float>( this, ScanGradientShader.noiseAmount );
		rgbScale = new CustomMaterialProperty<float>( this, ScanGradientShader.rgbScale );
		alphaScale = new CustomMaterialProperty<float>( this, ScanGradientShader.alphaScale );
		textureAlbedo = new CustomMaterialProperty<Texture2D>( this, ScanGradientShader.textureAlbedo );
		// The two texture wrappers are built last, from the two Sampler2DPropertyName members.
		scanTexture = new CustomMaterialProperty<Texture2D>( this, ScanGradientShader.scanTexture );
	}

	/// <summary>
	/// A preset obtained through CustomMaterial.Cached from a saved resource, shared as one static
	/// CachedResource by every reader.
	/// </summary>
	public static readonly CachedResource<ScanGradientMaterial> White = CustomMaterial.Cached<ScanGradientMaterial>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/ScanGradient/ScanGradient White.tres" );
}
