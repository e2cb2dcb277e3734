/*
 * Follows the same pattern as the CCSkin pair, with added transmission settings: a static table of
 * uniform names for CCSkinTransmissive.gdshader, and a material that wraps each of them in a typed
 * property bound to itself. The table repeats every CCSkin uniform name with the same strings and
 * adds five transmission entries, one of them a bool. The material mirrors that list field for
 * field. Its constructor assigns the shader from the shared CachedResource, then builds each
 * wrapper from this instance and its name constant. Because the two tables are separate statics,
 * changes to the shared skin uniforms have to be made here as well as in CCSkinShader.
 */
using Godot;

namespace Welnevio
{
	/// <summary>
	/// Declares its own copies of the skin names instead of reusing those in CCSkinShader, so the
	/// two tables can change independently. The Create strings are what tie each constant to a
	/// uniform.
	/// </summary>
	public class CCSkinTransmissiveShader
	{
		/// <summary>
		/// Static and readonly, so one CachedResource exists for this path, created on first use of
		/// the class, and every CCSkinTransmissiveMaterial calls Get() on it. The path differs from
		/// the one in CCSkinShader only in the file name.
		/// </summary>
		public static readonly CachedResource<Shader> shader = 
			new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/CCSkinTransmissive.gdshader" );

		/// <summary>
		/// From here through textureSubsurfaceScattering the strings match those in CCSkinShader
		/// exactly, including mixed forms such as "texture_albedoNoise" and "normal_scale". These
		/// entries therefore name uniforms with the same identifiers in both shaders.
		/// </summary>
		public static readonly ColorPropertyName albedo = ColorPropertyName.Create( "albedo" );
		public static readonly Sampler2DPropertyName textureAlbedo = Sampler2DPropertyName.Create( "texture_albedo" );
		public static readonly Sampler2DPropertyName textureAlbedoNoise = Sampler2DPropertyName.Create( "texture_albedoNoise" );
		public static readonly FloatPropertyName albedoNoise = FloatPropertyName.Create( "albedoNoise" );
		public static readonly FloatPropertyName albedoNoiseOffset = FloatPropertyName.Create( "albedoNoiseOffset" );
		/// <summary>
		/// The C# field is albedoNoiseUvScale while the string is "albedoNoiseUVScale". Only the
		/// string decides which uniform is named, so a case-sensitive search for the field name
		/// will not match it.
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
		/// <summary>
		/// This is the only bool uniform in the table; it is built through BoolPropertyName and
		/// wrapped as CustomMaterialProperty&lt;bool&gt; below. Its string keeps camelCase,
		/// "transmissionEnabled", while the four transmittance names after it use snake_case, such
		/// as "transmittance_color". Each string has to be kept exactly as written.
		/// </summary>
		public static readonly BoolPropertyName transmissionEnabled = BoolPropertyName.Create( "transmissionEnabled" );
		/// <summary>
		/// Color, depth, texture and boost are four separate uniforms, each set through its own
		/// wrapper. Nothing in this class combines them or ties them to transmissionEnabled.
		/// </summary>
		public static readonly ColorPropertyName transmittanceColor = ColorPropertyName.Create( "transmittance_color" );
		public static readonly FloatPropertyName transmittanceDepth = FloatPropertyName.Create( "transmittance_depth" );
		public static readonly Sampler2DPropertyName textureSubsurfaceTransmittance = Sampler2DPropertyName.Create( "texture_subsurface_transmittance" );
		public static readonly FloatPropertyName transmittanceBoost = FloatPropertyName.Create( "transmittance_boost" );
		public static readonly Vector3PropertyName uv1Scale = Vector3PropertyName.Create( "uv1_scale" );
		public static readonly Vector3PropertyName uv1Offset = Vector3PropertyName.Create( "uv1_offset" );
		public static readonly Vector3PropertyName uv2Scale = Vector3PropertyName.Create( "uv2_scale" );
		public static readonly Vector3PropertyName uv2Offset = Vector3PropertyName.Create( "uv2_offset" );
	}

	[Tool]
	public partial class CCSkinTransmissiveMaterial:CustomMaterial
	{
		/// <summary>
		/// Godot instantiates script types through a parameterless constructor, and [Tool] lets
		/// that also happen in the editor, so this body runs for every instance. Each material gets
		/// its own wrappers bound to itself, while the shader resource and the names are the shared
		/// statics above.
		/// </summary>
		public CCSkinTransmissiveMaterial()
		{
			// The shader is assigned before the wrappers are built, so it is already set on this
			// material when each wrapper receives it. Keep this line ahead of the property lines.
			Shader = CCSkinTransmissiveShader.shader.Get();

			// Every line pairs its type argument with a name of the matching kind: Godot.Color
			// with ColorPropertyName, Godot.Texture2D with Sampler2DPropertyName, float with
			// FloatPropertyName, bool with BoolPropertyName and Godot.Vector3 with
			// Vector3PropertyName. Keep that pairing when adding or changing a line.
			albedo = new CustomMaterialProperty<Godot.Color>( this, CCSkinTransmissiveShader.albedo );
			textureAlbedo = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.textureAlbedo );
			textureAlbedoNoise = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.textureAlbedoNoise );
			albedoNoise = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.albedoNoise );
			albedoNoiseOffset = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.albedoNoiseOffset );
			albedoNoiseUvScale = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.albedoNoiseUvScale );
			albedoNoiseToRoughness = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.albedoNoiseToRoughness );
			roughness = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.roughness );
			roughnessOffset = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.roughnessOffset );
			roughnessOverwriteAmount = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.roughnessOverwriteAmount );
			roughnessOverwriteValue = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.roughnessOverwriteValue );
			textureRoughness = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.textureRoughness );
			specular = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.specular );
			textureSpecular = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.textureSpecular );
			textureNormal = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.textureNormal );
			normalScale = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.normalScale );
			rim = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.rim );
			rimTint = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.rimTint );
			textureAmbientOcclusion = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.textureAmbientOcclusion );
			aoLightAffect = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.aoLightAffect );
			microNormalTexture = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.microNormalTexture );
			microNormalMaskTexture = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.microNormalMaskTexture );
			microNormalScale = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.microNormalScale );
			subsurfaceScatteringStrength = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.subsurfaceScatteringStrength );
			textureSubsurfaceScattering = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.textureSubsurfaceScattering );
			// The bool type argument matches the BoolPropertyName kind of its constant. If the
			// uniform's type changes, this line and the name constant have to change together.
			transmissionEnabled = new CustomMaterialProperty<bool>( this, CCSkinTransmissiveShader.transmissionEnabled );
			transmittanceColor = new CustomMaterialProperty<Godot.Color>( this, CCSkinTransmissiveShader.transmittanceColor );
			transmittanceDepth = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.transmittanceDepth );
			textureSubsurfaceTransmittance = new CustomMaterialProperty<Godot.Texture2D>( this, CCSkinTransmissiveShader.textureSubsurfaceTransmittance );
			transmittanceBoost = new CustomMaterialProperty<float>( this, CCSkinTransmissiveShader.transmittanceBoost );
			// A field left out of this list keeps its default value, since a readonly field can
			// only be assigned in a constructor or an initialiser.
			uv1Scale = new CustomMaterialProperty<Godot.Vector3>( this, CCSkinTransmissiveShader.uv1Scale );
			uv1Offset = new CustomMaterialProperty<Godot.Vector3>( this, CCSkinTransmissiveShader.uv1Offset );
			uv2Scale = new CustomMaterialProperty<Godot.Vector3>( this, CCSkinTransmissiveShader.uv2Scale );
			uv2Offset = new CustomMaterialProperty<Godot.Vector3>( this, CCSkinTransmissiveShader.uv2Offset );
		}

		/// <summary>
		/// Fields are readonly and assigned only in the constructor, so the wrapper a field refers
		/// to stays fixed for the material's lifetime. Uniform values change through the wrapper,
		/// not by reassigning the field.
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
		/// <summary>
		/// Sits between the subsurface scattering and transmittance fields, in the same position as
		/// in the name table and the constructor, so the three lists stay aligned one for one.
		/// </summary>
		public readonly CustomMaterialProperty<bool> transmissionEnabled;
		public readonly CustomMaterialProperty<Godot.Color> transmittanceColor;
		public readonly CustomMaterialProperty<float> transmittanceDepth;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureSubsurfaceTransmittance;
		public readonly CustomMaterialProperty<float> transmittanceBoost;
		public readonly CustomMaterialProperty<Godot.Vector3> uv1Scale;
		public readonly CustomMaterialProperty<Godot.Vector3> uv1Offset;
		public readonly CustomMaterialProperty<Godot.Vector3> uv2Scale;
		public readonly CustomMaterialProperty<Godot.Vector3> uv2Offset;
	}
}
