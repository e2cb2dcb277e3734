/*
 * Pairs a static table of shader uniform names with a material class that exposes each of them
 * through a typed wrapper. CCSkinShader holds the CCSkin.gdshader path in a static CachedResource,
 * along with one name constant per uniform, each built by the Create factory of the name type that
 * matches the uniform's kind. These statics exist once and are shared by every material instance.
 * The CCSkinMaterial constructor assigns the shader from that resource and then wraps every name
 * constant in a CustomMaterialProperty bound to the new instance. Adding a uniform takes three
 * matching edits: a name constant, a readonly field and its assignment in the constructor.
 */
using Godot;

namespace Welnevio
{
	/// <summary>
	/// Has no instance members and is used only through its statics. The string given to each
	/// Create call, not the C# field name, is the name the constant carries to the material.
	/// </summary>
	public class CCSkinShader
	{
		public static readonly CachedResource<Shader> shader = 
			new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/CCSkin.gdshader" );

		/// <summary>
		/// The strings mirror the shader's identifiers, so they mix conventions: normalScale is
		/// created from "normal_scale", microNormalScale keeps "microNormalScale", and
		/// textureAlbedoNoise uses "texture_albedoNoise". Renaming a C# field leaves the uniform
		/// untouched, but editing a string changes which uniform the constant names.
		/// </summary>
		public static readonly ColorPropertyName albedo = ColorPropertyName.Create( "albedo" );
		public static readonly Sampler2DPropertyName textureAlbedo = Sampler2DPropertyName.Create( "texture_albedo" );
		public static readonly Sampler2DPropertyName textureAlbedoNoise = Sampler2DPropertyName.Create( "texture_albedoNoise" );
		public static readonly FloatPropertyName albedoNoise = FloatPropertyName.Create( "albedoNoise" );
		public static readonly FloatPropertyName albedoNoiseOffset = FloatPropertyName.Create( "albedoNoiseOffset" );
		/// <summary>
		/// Only the casing differs here: the field is albedoNoiseUvScale but the string is
		/// "albedoNoiseUVScale", so a case-sensitive search for the field name will not match the
		/// string.
		/// </summary>
		public static readonly FloatPropertyName albedoNoiseUvScale = FloatPropertyName.Create( "albedoNoiseUVScale" );
		public static readonly FloatPropertyName albedoNoiseToRoughness = FloatPropertyName.Create( "albedoNoiseToRoughness" );
		public static readonly FloatPropertyName roughness = FloatPropertyName.Create( "roughness" );
		public static readonly FloatPropertyName roughnessOffset = FloatPropertyName.Create( "roughnessOffset" );
		public static readonly FloatPropertyName roughnessOverwriteAmount = FloatPropertyName.Create( "roughnessOverwriteAmount" );
		public static readonly FloatPropertyName roughnessOverwriteValue = FloatPropertyName.Create( "roughnessOverwriteValue" );
		public static readonly Sampler2DPropertyName textureRoughness = Sampler2DPropertyName.Create( "texture_roughness" );
		public static readonly FloatPropertyName specular = FloatPropertyName.Create( "specular" );
		public static readonly Sampler2DPropertyName textureSpecular = Sampler2DPropertyName.Create( "texture_specular" );
		public static readonly Sampler2DPropertyName textureNormal = Sampler2DPropertyName.Create( "texture_normal" );
		public static readonly FloatPropertyName normalScale = FloatPropertyName.Create( "normal_scale" );
		public static readonly FloatPropertyName rim = FloatPropertyName.Create( "rim" );
		public static readonly FloatPropertyName rimTint = FloatPropertyName.Create( "rim_tint" );
		public static readonly Sampler2DPropertyName textureAmbientOcclusion = Sampler2DPropertyName.Create( "texture_ambient_occlusion" );
		public static readonly FloatPropertyName aoLightAffect = FloatPropertyName.Create( "ao_light_affect" );
		public static readonly Sampler2DPropertyName microNormalTexture = Sampler2DPropertyName.Create( "microNormalTexture" );
		public static readonly Sampler2DPropertyName microNormalMaskTexture = Sampler2DPropertyName.Create( "microNormalMaskTexture" );
		public static readonly FloatPropertyName microNormalScale = FloatPropertyName.Create( "microNormalScale" );
		public static readonly FloatPropertyName subsurfaceScatteringStrength = FloatPropertyName.Create( "subsurface_scattering_strength" );
		public static readonly Sampler2DPropertyName textureSubsurfaceScattering = Sampler2DPropertyName.Create( "texture_subsurface_scattering" );
		public static readonly Vector3PropertyName uv1Scale = Vector3PropertyName.Create( "uv1_scale" );
		public static readonly Vector3PropertyName uv1Offset = Vector3PropertyName.Create( "uv1_offset" );
		public static readonly Vector3PropertyName uv2Scale = Vector3PropertyName.Create( "uv2_scale" );
		public static readonly Vector3PropertyName uv2Offset = Vector3PropertyName.Create( "uv2_offset" );
	}

	[Tool]
	public partial class CCSkinMaterial:CustomMaterial
	{
		/// <summary>
		/// Godot instantiates script types through a parameterless constructor, and [Tool] lets
		/// this also happen in the editor, so this body runs for every CCSkinMaterial. Each
		/// instance gets its own wrappers bound to itself, while the shader resource and the names
		/// are the shared statics above.
		/// </summary>
		public CCSkinMaterial()
		{
			// The shader is assigned before the wrappers are built, so it is already set on this
			// material when each wrapper receives it. Keep this line ahead of the property lines.
			Shader = CCSkinShader.shader.Get();

			// Every line pairs its type argument with a name of the matching kind: Godot.Color
			// with a ColorPropertyName, Godot.Texture2D with a Sampler2DPropertyName, float with a
			// FloatPropertyName and Godot.Vector3 with a Vector3PropertyName. Keep that pairing
			// when adding or changing a line.
			albedo = new CustomMaterialProperty<Godot.Color>( this, CCSkinShader.albedo );
			textureAlbedo = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinShader.textureAlbedo );
			textureAlbedoNoise = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinShader.textureAlbedoNoise );
			albedoNoise = new CustomMaterialProperty<float>( this, CCSkinShader.albedoNoise );
			albedoNoiseOffset = new CustomMaterialProperty<float>( this, CCSkinShader.albedoNoiseOffset );
			albedoNoiseUvScale = new CustomMaterialProperty<float>( this, CCSkinShader.albedoNoiseUvScale );
			albedoNoiseToRoughness = new CustomMaterialProperty<float>( this, CCSkinShader.albedoNoiseToRoughness );
			roughness = new CustomMaterialProperty<float>( this, CCSkinShader.roughness );
			roughnessOffset = new CustomMaterialProperty<float>( this, CCSkinShader.roughnessOffset );
			roughnessOverwriteAmount = new CustomMaterialProperty<float>( this, CCSkinShader.roughnessOverwriteAmount );
			roughnessOverwriteValue = new CustomMaterialProperty<float>( this, CCSkinShader.roughnessOverwriteValue );
			textureRoughness = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinShader.textureRoughness );
			specular = new CustomMaterialProperty<float>( this, CCSkinShader.specular );
			textureSpecular = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinShader.textureSpecular );
			textureNormal = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinShader.textureNormal );
			normalScale = new CustomMaterialProperty<float>( this, CCSkinShader.normalScale );
			rim = new CustomMaterialProperty<float>( this, CCSkinShader.rim );
			rimTint = new CustomMaterialProperty<float>( this, CCSkinShader.rimTint );
			textureAmbientOcclusion = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinShader.textureAmbientOcclusion );
			aoLightAffect = new CustomMaterialProperty<float>( this, CCSkinShader.aoLightAffect );
			microNormalTexture = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinShader.microNormalTexture );
			microNormalMaskTexture = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinShader.microNormalMaskTexture );
			microNormalScale = new CustomMaterialProperty<float>( this, CCSkinShader.microNormalScale );
			subsurfaceScatteringStrength = new CustomMaterialProperty<float>( this, CCSkinShader.subsurfaceScatteringStrength );
			textureSubsurfaceScattering = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinShader.textureSubsurfaceScattering );
			// A field left out of this list keeps its default value, since a readonly field can
			// only be assigned in a constructor or an initialiser.
			uv1Scale = new CustomMaterialProperty<Godot.Vector3>( this, CCSkinShader.uv1Scale );
			uv1Offset = new CustomMaterialProperty<Godot.Vector3>( this, CCSkinShader.uv1Offset );
			uv2Scale = new CustomMaterialProperty<Godot.Vector3>( this, CCSkinShader.uv2Scale );
			uv2Offset = new CustomMaterialProperty<Godot.Vector3>( this, CCSkinShader.uv2Offset );
		}

		/// <summary>
		/// Fields are readonly and assigned only in the constructor, so the wrapper a field refers
		/// to stays fixed for the material's lifetime. Their names and order follow CCSkinShader
		/// one for one, which keeps the three lists easy to check against each other.
		/// </summary>
		public readonly CustomMaterialProperty<Godot.Color> albedo;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureAlbedo;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureAlbedoNoise;
		public readonly CustomMaterialProperty<float> albedoNoise;
		public readonly CustomMaterialProperty<float> albedoNoiseOffset;
		public readonly CustomMaterialProperty<float> albedoNoiseUvScale;
		public readonly CustomMaterialProperty<float> albedoNoiseToRoughness;
		public readonly CustomMaterialProperty<float> roughness;
		public readonly CustomMaterialProperty<float> roughnessOffset;
		public readonly CustomMaterialProperty<float> roughnessOverwriteAmount;
		public readonly CustomMaterialProperty<float> roughnessOverwriteValue;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureRoughness;
		public readonly CustomMaterialProperty<float> specular;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureSpecular;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureNormal;
		public readonly CustomMaterialProperty<float> normalScale;
		public readonly CustomMaterialProperty<float> rim;
		public readonly CustomMaterialProperty<float> rimTint;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureAmbientOcclusion;
		public readonly CustomMaterialProperty<float> aoLightAffect;
		public readonly CustomMaterialProperty<Godot.Texture2D> microNormalTexture;
		public readonly CustomMaterialProperty<Godot.Texture2D> microNormalMaskTexture;
		public readonly CustomMaterialProperty<float> microNormalScale;
		public readonly CustomMaterialProperty<float> subsurfaceScatteringStrength;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureSubsurfaceScattering;
		public readonly CustomMaterialProperty<Godot.Vector3> uv1Scale;
		public readonly CustomMaterialProperty<Godot.Vector3> uv1Offset;
		public readonly CustomMaterialProperty<Godot.Vector3> uv2Scale;
		public readonly CustomMaterialProperty<Godot.Vector3> uv2Offset;
	}
}
