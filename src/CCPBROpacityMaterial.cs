/*
 * Sets up a material that runs the shader held by CCPBROpacityShader and exposes each of its
 * uniforms as a typed wrapper field. The constructor first assigns Shader from the shared cached
 * resource. It then builds one CustomMaterialProperty per uniform, handing it this material and
 * the matching name constant from CCPBROpacityShader, so every wrapper is bound to the instance
 * that created it. Code elsewhere reads or sets uniform values through these fields rather than by
 * string name, and each field's type argument fixes the C# type used for that uniform. The [Tool]
 * attribute lets Godot run this script inside the editor as well as in the running game.
 */
using Godot;

namespace Welnevio
{
	[Tool]
	public partial class CCPBROpacityMaterial:CustomMaterial
	{
		/// <summary>
		/// Godot instantiates script types through a parameterless constructor, so this body runs
		/// both for materials made in code and for ones Godot creates itself. Each instance ends up
		/// with its own wrappers, while the shader resource and the name constants come from
		/// statics shared by all instances.
		/// </summary>
		public CCPBROpacityMaterial()
		{
			// The shader is assigned before any wrapper is built, so it is already in place on
			// this material when each wrapper receives it. Keep this line ahead of the property
			// lines, otherwise the wrappers are constructed against a material that has no shader
			// yet.
			Shader = CCPBROpacityShader.shader.Get();
			
			// Adding a uniform takes three matching edits: a name constant in CCPBROpacityShader,
			// a readonly field below, and a line here. A field left out of this list keeps its
			// default value. The type argument chosen here, e.g. Color for albedo and Texture2D
			// for textureAlbedo, is the C# type used for that uniform.
			albedo = new CustomMaterialProperty<Color>( this, CCPBROpacityShader.albedo );
			textureAlbedo = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureAlbedo );
			// Vector2I carries integer components, unlike the float Vector2 and Vector3 wrappers
			// used for the heightmap flip and UV settings further down.
			albedoTextureSize = new CustomMaterialProperty<Vector2I>( this, CCPBROpacityShader.albedoTextureSize );
			pointSize = new CustomMaterialProperty<float>( this, CCPBROpacityShader.pointSize );
			textureOpacity = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureOpacity );
			opacity = new CustomMaterialProperty<float>( this, CCPBROpacityShader.opacity );
			roughness = new CustomMaterialProperty<float>( this, CCPBROpacityShader.roughness );
			textureMetallic = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureMetallic );
			// This selector, like aoTextureChannel below, is passed as a whole Vector4 rather than
			// as a channel index; how its four components pick a texture channel is decided by the
			// shader.
			metallicTextureChannel = new CustomMaterialProperty<Vector4>( this, CCPBROpacityShader.metallicTextureChannel );
			textureRoughness = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureRoughness );
			specular = new CustomMaterialProperty<float>( this, CCPBROpacityShader.specular );
			metallic = new CustomMaterialProperty<float>( this, CCPBROpacityShader.metallic );
			textureEmission = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureEmission );
			emission = new CustomMaterialProperty<Color>( this, CCPBROpacityShader.emission );
			emissionEnergy = new CustomMaterialProperty<float>( this, CCPBROpacityShader.emissionEnergy );
			textureNormal = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureNormal );
			normalScale = new CustomMaterialProperty<float>( this, CCPBROpacityShader.normalScale );
			rim = new CustomMaterialProperty<float>( this, CCPBROpacityShader.rim );
			rimTint = new CustomMaterialProperty<float>( this, CCPBROpacityShader.rimTint );
			textureRim = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureRim );
			clearcoat = new CustomMaterialProperty<float>( this, CCPBROpacityShader.clearcoat );
			clearcoatRoughness = new CustomMaterialProperty<float>( this, CCPBROpacityShader.clearcoatRoughness );
			textureClearcoat = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureClearcoat );
			textureAmbientOcclusion = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureAmbientOcclusion );
			aoTextureChannel = new CustomMaterialProperty<Vector4>( this, CCPBROpacityShader.aoTextureChannel );
			aoLightAffect = new CustomMaterialProperty<float>( this, CCPBROpacityShader.aoLightAffect );
			subsurfaceScatteringStrength = new CustomMaterialProperty<float>( this, CCPBROpacityShader.subsurfaceScatteringStrength );
			textureSubsurfaceScattering = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureSubsurfaceScattering );
			transmittanceColor = new CustomMaterialProperty<Color>( this, CCPBROpacityShader.transmittanceColor );
			transmittanceDepth = new CustomMaterialProperty<float>( this, CCPBROpacityShader.transmittanceDepth );
			textureSubsurfaceTransmittance = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureSubsurfaceTransmittance );
			transmittanceBoost = new CustomMaterialProperty<float>( this, CCPBROpacityShader.transmittanceBoost );
			backlight = new CustomMaterialProperty<Color>( this, CCPBROpacityShader.backlight );
			textureBacklight = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureBacklight );
			textureHeightmap = new CustomMaterialProperty<Texture2D>( this, CCPBROpacityShader.textureHeightmap );
			heightmapScale = new CustomMaterialProperty<float>( this, CCPBROpacityShader.heightmapScale );
			// The two layer counts are separate int uniforms and each is passed through as given,
			// so any ordering or range the shader relies on has to be kept by whoever sets them.
			heightmapMinLayers = new CustomMaterialProperty<int>( this, CCPBROpacityShader.heightmapMinLayers );
			heightmapMaxLayers = new CustomMaterialProperty<int>( this, CCPBROpacityShader.heightmapMaxLayers );
			heightmapFlip = new CustomMaterialProperty<Vector2>( this, CCPBROpacityShader.heightmapFlip );
			// UV scale and offset use Vector3 for both texture coordinate sets, so callers supply
			// three components for each.
			uv1Scale = new CustomMaterialProperty<Vector3>( this, CCPBROpacityShader.uv1Scale );
			uv1Offset = new CustomMaterialProperty<Vector3>( this, CCPBROpacityShader.uv1Offset );
			uv2Scale = new CustomMaterialProperty<Vector3>( this, CCPBROpacityShader.uv2Scale );
			uv2Offset = new CustomMaterialProperty<Vector3>( this, CCPBROpacityShader.uv2Offset );
		}
		/// <summary>
		/// Every field is readonly and assigned only in the constructor, so the wrapper object a
		/// field refers to stays the same for the material's whole lifetime. Uniform values change
		/// through the wrapper, not by reassigning the field.
		/// </summary>
		public readonly CustomMaterialProperty<Color> albedo;
		public readonly CustomMaterialProperty<Texture2D> textureAlbedo;
		public readonly CustomMaterialProperty<Vector2I> albedoTextureSize;
		public readonly CustomMaterialProperty<float> pointSize;
		public readonly CustomMaterialProperty<Texture2D> textureOpacity;
		public readonly CustomMaterialProperty<float> opacity;
		public readonly CustomMaterialProperty<float> roughness;
		public readonly CustomMaterialProperty<Texture2D> textureMetallic;
		public readonly CustomMaterialProperty<Vector4> metallicTextureChannel;
		public readonly CustomMaterialProperty<Texture2D> textureRoughness;
		public readonly CustomMaterialProperty<float> specular;
		public readonly CustomMaterialProperty<float> metallic;
		public readonly CustomMaterialProperty<Texture2D> textureEmission;
		public readonly CustomMaterialProperty<Color> emission;
		public readonly CustomMaterialProperty<float> emissionEnergy;
		public readonly CustomMaterialProperty<Texture2D> textureNormal;
		public readonly CustomMaterialProperty<float> normalScale;
		public readonly CustomMaterialProperty<float> rim;
		public readonly CustomMaterialProperty<float> rimTint;
		public readonly CustomMaterialProperty<Texture2D> textureRim;
		public readonly CustomMaterialProperty<float> clearcoat;
		public readonly CustomMaterialProperty<float> clearcoatRoughness;
		public readonly CustomMaterialProperty<Texture2D> textureClearcoat;
		public readonly CustomMaterialProperty<Texture2D> textureAmbientOcclusion;
		public readonly CustomMaterialProperty<Vector4> aoTextureChannel;
		public readonly CustomMaterialProperty<float> aoLightAffect;
		public readonly CustomMaterialProperty<float> subsurfaceScatteringStrength;
		public readonly CustomMaterialProperty<Texture2D> textureSubsurfaceScattering;
		public readonly CustomMaterialProperty<Color> transmittanceColor;
		public readonly CustomMaterialProperty<float> transmittanceDepth;
		public readonly CustomMaterialProperty<Texture2D> textureSubsurfaceTransmittance;
		public readonly CustomMaterialProperty<float> transmittanceBoost;
		public readonly CustomMaterialProperty<Color> backlight;
		public readonly CustomMaterialProperty<Texture2D> textureBacklight;
		public readonly CustomMaterialProperty<Texture2D> textureHeightmap;
		public readonly CustomMaterialProperty<float> heightmapScale;
		public readonly CustomMaterialProperty<int> heightmapMinLayers;
		public readonly CustomMaterialProperty<int> heightmapMaxLayers;
		public readonly CustomMaterialProperty<Vector2> heightmapFlip;
		public readonly CustomMaterialProperty<Vector3> uv1Scale;
		public readonly CustomMaterialProperty<Vector3> uv1Offset;
		public readonly CustomMaterialProperty<Vector3> uv2Scale;
		public readonly CustomMaterialProperty<Vector3> uv2Offset;
	}
}
