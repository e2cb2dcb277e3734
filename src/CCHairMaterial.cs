/*
 * Builds a hair material whose shader parameters are reached through typed fields rather than raw
 * uniform strings. The constructor first assigns the shader from CCHairShader's static cached
 * resource. It then creates one CustomMaterialProperty per field, each bound to this material and
 * to the matching parameter name declared on CCHairShader. The fields cover base colour and
 * textures, opacity, strand root-to-end tinting, two highlight bands (A and B), roughness,
 * metallic, specular, emission, backlight and occlusion. Construction is the only place any of
 * them is set.
 */
using System.Runtime.CompilerServices;

using Godot;
using Godot.Bridge;
using Godot.Collections;

using Welnevio;

namespace Welnevio;

[Tool]
public partial class CCHairMaterial : CustomMaterial
{
	/// <summary>
	/// All 65 fields are public and readonly, so each is assigned once in the constructor and its
	/// reference cannot be swapped afterwards. The type argument gives the value kind each one
	/// carries: bool, Color, Texture2D for sampler parameters, Vector3 or float. For same-named
	/// entries in CCHairScissorShader, these line up with BoolPropertyName, ColorPropertyName,
	/// Sampler2DPropertyName, Vector3PropertyName and FloatPropertyName.
	/// </summary>
	public readonly CustomMaterialProperty<bool> enabled;
	public readonly CustomMaterialProperty<Color> albedo;
	public readonly CustomMaterialProperty<Texture2D> textureAlbedo;
	/// <summary>
	/// Carries a Vector3 rather than a Color, so hue, saturation and lightness offsets travel as
	/// three plain floats, not as a colour value.
	/// </summary>
	public readonly CustomMaterialProperty<Vector3> hslOffset;
	public readonly CustomMaterialProperty<Texture2D> textureBlend;
	public readonly CustomMaterialProperty<float> blendAmount;
	public readonly CustomMaterialProperty<float> naturalColors;
	public readonly CustomMaterialProperty<Texture2D> textureOpacity;
	public readonly CustomMaterialProperty<float> opacity;
	public readonly CustomMaterialProperty<float> opacityGamma;
	/// <summary>
	/// The scissor variant's name list has alphaScissorTreshold in this slot and no
	/// alphaDiscardTreshold. Pointing these fields at CCHairScissorShader would therefore need this
	/// one entry changed.
	/// </summary>
	public readonly CustomMaterialProperty<float> alphaDiscardTreshold;
	public readonly CustomMaterialProperty<Texture2D> rootMap;
	public readonly CustomMaterialProperty<Texture2D> flowMap;
	public readonly CustomMaterialProperty<Texture2D> idMap;
	public readonly CustomMaterialProperty<float> diffuseStrength;
	public readonly CustomMaterialProperty<float> vertexColorStrength;
	public readonly CustomMaterialProperty<Color> vertexGreyToColor;
	/// <summary>
	/// activateHairColor is the second bool on the material, alongside enabled. The strand and
	/// highlight colour settings that follow are grouped under it by name only; nothing here links
	/// their values.
	/// </summary>
	public readonly CustomMaterialProperty<bool> activateHairColor;
	public readonly CustomMaterialProperty<float> baseColorMapStrength;
	public readonly CustomMaterialProperty<Color> strandRootColor;
	public readonly CustomMaterialProperty<float> strandRootStrength;
	public readonly CustomMaterialProperty<Color> strandEndColor;
	public readonly CustomMaterialProperty<float> strandEndStrength;
	public readonly CustomMaterialProperty<float> strandGamma;
	public readonly CustomMaterialProperty<float> maximumHighlightAmount;
	public readonly CustomMaterialProperty<float> highlightFadeOutStart;
	public readonly CustomMaterialProperty<float> highlightFadeOutEnd;
	public readonly CustomMaterialProperty<float> highlightFadeOutPower;
	public readonly CustomMaterialProperty<float> highlightFadeOutAmount;
	/// <summary>
	/// The highlight settings come as two parallel sets, A and B. Each set has a colour, a
	/// strength, a Vector3 range, an overlap end and an invert value, so a change to one set
	/// usually wants the same change to the other.
	/// </summary>
	public readonly CustomMaterialProperty<Color> highlightAColor;
	public readonly CustomMaterialProperty<float> highlightAStrength;
	public readonly CustomMaterialProperty<Vector3> highlightARange;
	public readonly CustomMaterialProperty<float> highlightAOverlapEnd;
	public readonly CustomMaterialProperty<float> highlightAInvert;
	public readonly CustomMaterialProperty<Color> highlightBColor;
	public readonly CustomMaterialProperty<float> highlightBStrength;
	public readonly CustomMaterialProperty<Vector3> highlightBRange;
	public readonly CustomMaterialProperty<float> highlightBOverlapEnd;
	public readonly CustomMaterialProperty<float> highlightBInvert;
	/// <summary>
	/// Roughness and metallic each have a scalar, an offset and a texture.
	/// </summary>
	public readonly CustomMaterialProperty<float> roughness;
	public readonly CustomMaterialProperty<float> roughnessOffset;
	public readonly CustomMaterialProperty<Texture2D> textureRoughness;
	public readonly CustomMaterialProperty<float> metallic;
	public readonly CustomMaterialProperty<float> metallicOffset;
	public readonly CustomMaterialProperty<Texture2D> textureMetallic;
	public readonly CustomMaterialProperty<float> specular;
	public readonly CustomMaterialProperty<float> specularOpacityAmount;
	public readonly CustomMaterialProperty<float> specularOpacityGamma;
	public readonly CustomMaterialProperty<float> anisotropyRatio;
	public readonly CustomMaterialProperty<Texture2D> textureEmission;
	public readonly CustomMaterialProperty<Color> emission;
	public readonly CustomMaterialProperty<float> emissionEnergy;
	public readonly CustomMaterialProperty<Color> backlight;
	public readonly CustomMaterialProperty<float> albedoToBacklightAmount;
	public readonly CustomMaterialProperty<Texture2D> textureBacklight;
	public readonly CustomMaterialProperty<float> subsurfaceScatteringStrength;
	/// <summary>
	/// Occlusion is split over a texture, a light-affect amount, an overall amount, a gamma, and
	/// separate root and end amounts and ranges. The last entry is rootBasedOcclusion.
	/// </summary>
	public readonly CustomMaterialProperty<Texture2D> textureAmbientOcclusion;
	public readonly CustomMaterialProperty<float> aoLightAffect;
	public readonly CustomMaterialProperty<float> ambientOcclusion;
	public readonly CustomMaterialProperty<float> aoGamma;
	public readonly CustomMaterialProperty<float> rootOcclusionAmount;
	public readonly CustomMaterialProperty<float> rootOcclusionRange;
	public readonly CustomMaterialProperty<float> endOcclusionAmount;
	public readonly CustomMaterialProperty<float> endOcclusionRange;
	public readonly CustomMaterialProperty<float> rootBasedOcclusion;

	/// <summary>
	/// Takes no arguments, so a material can be created with no setup from the caller. Every field
	/// is ready as soon as construction returns.
	/// </summary>
	public CCHairMaterial()
	{
		// Assigning the shader before building any property means each property is created against
		// a material that already carries the shader its parameter names belong to. Every instance
		// reads the same static CachedResource, so all hair materials draw their shader from one
		// place.
		Shader = CCHairShader.shader.Get ();
		
		// There is one line per field, in the same order as the declarations above. Each call
		// passes this, so the property belongs to this material instance, and the second argument
		// names the parameter on CCHairShader. Adding a parameter needs a field, a name on
		// CCHairShader and a line here; without the line, the readonly field stays at its default.
		enabled = new CustomMaterialProperty<bool> (this, CCHairShader.enabled);
		albedo = new CustomMaterialProperty<Color> (this, CCHairShader.albedo);
		textureAlbedo = new CustomMaterialProperty<Texture2D> (this, CCHairShader.textureAlbedo);
		hslOffset = new CustomMaterialProperty<Vector3> (this, CCHairShader.hslOffset);
		textureBlend = new CustomMaterialProperty<Texture2D> (this, CCHairShader.textureBlend);
		blendAmount = new CustomMaterialProperty<float> (this, CCHairShader.blendAmount);
		naturalColors = new CustomMaterialProperty<float> (this, CCHairShader.naturalColors);
		textureOpacity = new CustomMaterialProperty<Texture2D> (this, CCHairShader.textureOpacity);
		opacity = new CustomMaterialProperty<float> (this, CCHairShader.opacity);
		opacityGamma = new CustomMaterialProperty<float> (this, CCHairShader.opacityGamma);
		// Binds CCHairShader.alphaDiscardTreshold, spelled exactly as declared there. Renaming
		// either side alone breaks the reference.
		alphaDiscardTreshold = new CustomMaterialProperty<float> (this, CCHairShader.alphaDiscardTreshold);
		rootMap = new CustomMaterialProperty<Texture2D> (this, CCHairShader.rootMap);
		flowMap = new CustomMaterialProperty<Texture2D> (this, CCHairShader.flowMap);
		idMap = new CustomMaterialProperty<Texture2D> (this, CCHairShader.idMap);
		diffuseStrength = new CustomMaterialProperty<float> (this, CCHairShader.diffuseStrength);
		vertexColorStrength = new CustomMaterialProperty<float> (this, CCHairShader.vertexColorStrength);
		vertexGreyToColor = new CustomMaterialProperty<Color> (this, CCHairShader.vertexGreyToColor);
		activateHairColor = new CustomMaterialProperty<bool> (this, CCHairShader.activateHairColor);
		baseColorMapStrength = new CustomMaterialProperty<float> (this, CCHairShader.baseColorMapStrength);
		strandRootColor = new CustomMaterialProperty<Color> (this, CCHairShader.strandRootColor);
		strandRootStrength = new CustomMaterialProperty<float> (this, CCHairShader.strandRootStrength);
		strandEndColor = new CustomMaterialProperty<Color> (this, CCHairShader.strandEndColor);
		strandEndStrength = new CustomMaterialProperty<float> (this, CCHairShader.strandEndStrength);
		strandGamma = new CustomMaterialProperty<float> (this, CCHairShader.strandGamma);
		maximumHighlightAmount = new CustomMaterialProperty<float> (this, CCHairShader.maximumHighlightAmount);
		highlightFadeOutStart = new CustomMaterialProperty<float> (this, CCHairShader.highlightFadeOutStart);
		highlightFadeOutEnd = new CustomMaterialProperty<float> (this, CCHairShader.highlightFadeOutEnd);
		highlightFadeOutPower = new CustomMaterialProperty<float> (this, CCHairShader.highlightFadeOutPower);
		highlightFadeOutAmount = new CustomMaterialProperty<float> (this, CCHairShader.highlightFadeOutAmount);
		highlightAColor = new CustomMaterialProperty<Color> (this, CCHairShader.highlightAColor);
		highlightAStrength = new CustomMaterialProperty<float> (this, CCHairShader.highlightAStrength);
		// highlightARange and highlightBRange are the only Vector3 parameters besides hslOffset.
		highlightARange = new CustomMaterialProperty<Vector3> (this, CCHairShader.highlightARange);
		highlightAOverlapEnd = new CustomMaterialProperty<float> (this, CCHairShader.highlightAOverlapEnd);
		highlightAInvert = new CustomMaterialProperty<float> (this, CCHairShader.highlightAInvert);
		highlightBColor = new CustomMaterialProperty<Color> (this, CCHairShader.highlightBColor);
		highlightBStrength = new CustomMaterialProperty<float> (this, CCHairShader.highlightBStrength);
		highlightBRange = new CustomMaterialProperty<Vector3> (this, CCHairShader.highlightBRange);
		highlightBOverlapEnd = new CustomMaterialProperty<float> (this, CCHairShader.highlightBOverlapEnd);
		highlightBInvert = new CustomMaterialProperty<float> (this, CCHairShader.highlightBInvert);
		roughness = new CustomMaterialProperty<float> (this, CCHairShader.roughness);
		roughnessOffset = new CustomMaterialProperty<float> (this, CCHairShader.roughnessOffset);
		textureRoughness = new CustomMaterialProperty<Texture2D> (this, CCHairShader.textureRoughness);
		metallic = new CustomMaterialProperty<float> (this, CCHairShader.metallic);
		metallicOffset = new CustomMaterialProperty<float> (this, CCHairShader.metallicOffset);
		textureMetallic = new CustomMaterialProperty<Texture2D> (this, CCHairShader.textureMetallic);
		specular = new CustomMaterialProperty<float> (this, CCHairShader.specular);
		specularOpacityAmount = new CustomMaterialProperty<float> (this, CCHairShader.specularOpacityAmount);
		specularOpacityGamma = new CustomMaterialProperty<float> (this, CCHairShader.specularOpacityGamma);
		anisotropyRatio = new CustomMaterialProperty<float> (this, CCHairShader.anisotropyRatio);
		textureEmission = new CustomMaterialProperty<Texture2D> (this, CCHairShader.textureEmission);
		emission = new CustomMaterialProperty<Color> (this, CCHairShader.emission);
		emissionEnergy = new CustomMaterialProperty<float> (this, CCHairShader.emissionEnergy);
		backlight = new CustomMaterialProperty<Color> (this, CCHairShader.backlight);
		albedoToBacklightAmount = new CustomMaterialProperty<float> (this, CCHairShader.albedoToBacklightAmount);
		textureBacklight = new CustomMaterialProperty<Texture2D> (this, CCHairShader.textureBacklight);
		subsurfaceScatteringStrength = new CustomMaterialProperty<float> (this, CCHairShader.subsurfaceScatteringStrength);
		textureAmbientOcclusion = new CustomMaterialProperty<Texture2D> (this, CCHairShader.textureAmbientOcclusion);
		aoLightAffect = new CustomMaterialProperty<float> (this, CCHairShader.aoLightAffect);
		ambientOcclusion = new CustomMaterialProperty<float> (this, CCHairShader.ambientOcclusion);
		aoGamma = new CustomMaterialProperty<float> (this, CCHairShader.aoGamma);
		rootOcclusionAmount = new CustomMaterialProperty<float> (this, CCHairShader.rootOcclusionAmount);
		rootOcclusionRange = new CustomMaterialProperty<float> (this, CCHairShader.rootOcclusionRange);
		endOcclusionAmount = new CustomMaterialProperty<float> (this, CCHairShader.endOcclusionAmount);
		endOcclusionRange = new CustomMaterialProperty<float> (this, CCHairShader.endOcclusionRange);
		// Last binding, matching the last declared field. After this line all 65 properties refer
		// to this material and CCHairShader names.
		rootBasedOcclusion = new CustomMaterialProperty<float> (this, CCHairShader.rootBasedOcclusion);
	}
}
