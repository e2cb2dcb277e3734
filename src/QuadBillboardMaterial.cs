/*
 * Binds a material to the quad billboard shader, the largest set of uniforms here. The constructor
 * sets Shader from QuadBillboardShader's cache and builds one typed property per uniform. The
 * fields are grouped as size and placement, rotation, normal blend, surface lighting, alpha
 * cutoff, ambient occlusion, a Y map, discard noise, fresnel, wind and four textures. Their
 * generic arguments range from float to Vector2I, Vector4 and Texture2D, and no cached preset is
 * defined.
 */
using Godot;

namespace Welnevio;

[Tool]
public partial class QuadBillboardMaterial:CustomMaterial
{	
	/// <summary>
	/// A new uniform needs both a field here and an assignment in the constructor, since readonly
	/// fields cannot be set anywhere else after construction.
	/// </summary>
	public readonly CustomMaterialProperty<float> size;
	public readonly CustomMaterialProperty<float> randomPosition;
	public readonly CustomMaterialProperty<Color> albedo;
	public readonly CustomMaterialProperty<float> rotation;
	public readonly CustomMaterialProperty<float> rotationNoiseAmount;
	public readonly CustomMaterialProperty<float> rotationNoiseScale;
	public readonly CustomMaterialProperty<float> normalBlendAmount;
	/// <summary>
	/// The direction is a Vector3, while normalBlendAmount above is a float, so the blend weight
	/// and its direction are separate uniforms.
	/// </summary>
	public readonly CustomMaterialProperty<Vector3> normalBlendDirection;
	public readonly CustomMaterialProperty<float> roughness;
	public readonly CustomMaterialProperty<float> metalness;
	public readonly CustomMaterialProperty<float> specular;
	public readonly CustomMaterialProperty<float> alphaScissorThreshold;
	public readonly CustomMaterialProperty<float> alphaAntialiasingEdge;
	/// <summary>
	/// This is an integer vector, Vector2I, kept as a value of its own; nothing in this class reads
	/// it from textureAlbedo.
	/// </summary>
	public readonly CustomMaterialProperty<Vector2I> albedoTextureSize;
	/// <summary>
	/// This is the only four-component value in this material.
	/// </summary>
	public readonly CustomMaterialProperty<Vector4> aoTextureChannel;
	public readonly CustomMaterialProperty<float> aoLightAffect;
	public readonly CustomMaterialProperty<float> yMapStart;
	public readonly CustomMaterialProperty<float> yMapEnd;
	public readonly CustomMaterialProperty<float> yMapNoiseAmount;
	public readonly CustomMaterialProperty<float> yMapNoiseScale;
	public readonly CustomMaterialProperty<float> discardNoiseScale;
	public readonly CustomMaterialProperty<float> discardThreshold;
	public readonly CustomMaterialProperty<float> fresnelNormalSource;
	public readonly CustomMaterialProperty<Color> fresnelColor;
	public readonly CustomMaterialProperty<float> fresnelSharpness;
	public readonly CustomMaterialProperty<float> fresnelScale;
	public readonly CustomMaterialProperty<float> windAmount;
	/// <summary>
	/// windSpeed is a Vector2, while windAmount, windNoiseScale, windStart and windEnd are floats.
	/// </summary>
	public readonly CustomMaterialProperty<Vector2> windSpeed;
	public readonly CustomMaterialProperty<float> windNoiseScale;
	public readonly CustomMaterialProperty<float> windStart;
	public readonly CustomMaterialProperty<float> windEnd;
	/// <summary>
	/// The four texture wrappers end the list and are also the last ones assigned in the
	/// constructor.
	/// </summary>
	public readonly CustomMaterialProperty<Texture2D> textureAlbedo;
	public readonly CustomMaterialProperty<Texture2D> textureNormals;
	public readonly CustomMaterialProperty<Texture2D> textureAmbientOcclusion;
	public readonly CustomMaterialProperty<Texture2D> textureYMapGradient;
	
	public QuadBillboardMaterial()
	{
		// Shader is assigned first, from the cache shared by all QuadBillboardMaterial instances,
		// and only then are the thirty-five wrappers created.
		Shader = QuadBillboardShader.shader.Get();
		size = new CustomMaterialProperty<float>( this, QuadBillboardShader.size );
		randomPosition = new CustomMaterialProperty<float>( this, QuadBillboardShader.randomPosition );
		albedo = new CustomMaterialProperty<Color>( this, QuadBillboardShader.albedo );
		rotation = new CustomMaterialProperty<float>( this, QuadBillboardShader.rotation );
		rotationNoiseAmount = new CustomMaterialProperty<float>( this, QuadBillboardShader.rotationNoiseAmount );
		rotationNoiseScale = new CustomMaterialProperty<float>( this, QuadBillboardShader.rotationNoiseScale );
		normalBlendAmount = new CustomMaterialProperty<float>( this, QuadBillboardShader.normalBlendAmount );
		normalBlendDirection = new CustomMaterialProperty<Vector3>( this, QuadBillboardShader.normalBlendDirection );
		roughness = new CustomMaterialProperty<float>( this, QuadBillboardShader.roughness );
		metalness = new CustomMaterialProperty<float>( this, QuadBillboardShader.metalness );
		specular = new CustomMaterialProperty<float>( this, QuadBillboardShader.specular );
		alphaScissorThreshold = new CustomMaterialProperty<float>( this, QuadBillboardShader.alphaScissorThreshold );
		alphaAntialiasingEdge = new CustomMaterialProperty<float>( this, QuadBillboardShader.alphaAntialiasingEdge );
		albedoTextureSize = new CustomMaterialProperty<Vector2I>( this, QuadBillboardShader.albedoTextureSize );
		aoTextureChannel = new CustomMaterialProperty<Vector4>( this, QuadBillboardShader.aoTextureChannel );
		aoLightAffect = new CustomMaterialProperty<float>( this, QuadBillboardShader.aoLightAffect );
		yMapStart = new CustomMaterialProperty<float>( this, QuadBillboardShader.yMapStart );
		yMapEnd = new CustomMaterialProperty<float>( this, QuadBillboardShader.yMapEnd );
		yMapNoiseAmount = new CustomMaterialProperty<float>( this, QuadBillboardShader.yMapNoiseAmount );
		yMapNoiseScale = new CustomMaterialProperty<float>( this, QuadBillboardShader.yMapNoiseScale );
		discardNoiseScale = new CustomMaterialProperty<float>( this, QuadBillboardShader.discardNoiseScale );
		discardThreshold = new CustomMaterialProperty<float>( this, QuadBillboardShader.discardThreshold );
		fresnelNormalSource = new CustomMaterialProperty<float>( this, QuadBillboardShader.fresnelNormalSource );
		fresnelColor = new CustomMaterialProperty<Color>( this, QuadBillboardShader.fresnelColor );
		fresnelSharpness = new CustomMaterialProperty<float>( this, QuadBillboardShader.fresnelSharpness );
		fresnelScale = new CustomMaterialProperty<float>( this, QuadBillboardShader.fresnelScale );
		windAmount = new CustomMaterialProperty<float>( this, QuadBillboardShader.windAmount );
		windSpeed = new CustomMaterialProperty<Vector2>( this, QuadBillboardShader.windSpeed );
		windNoiseScale = new CustomMaterialProperty<float>( this, QuadBillboardShader.windNoiseScale );
		windStart = new CustomMaterialProperty<float>( this, QuadBillboardShader.windStart );
		windEnd = new CustomMaterialProperty<float>( this, QuadBillboardShader.windEnd );
		textureAlbedo = new CustomMaterialProperty<Texture2D>( this, QuadBillboardShader.textureAlbedo );
		textureNormals = new CustomMaterialProperty<Texture2D>( this, QuadBillboardShader.textureNormals );
		textureAmbientOcclusion = new CustomMaterialProperty<Texture2D>( this, QuadBillboardShader.textureAmbientOcclusion );
		// This is the last of the thirty-five assignments. Each field declared above has exactly
		// one matching line in this constructor, in the same order as the declarations.
		textureYMapGradient = new CustomMaterialProperty<Texture2D>( this, QuadBillboardShader.textureYMapGradient );
	}
	
}
