/*
 * Binds the parameters of a hair shader to a Godot material so that each parameter can be reached
 * through a typed C# field. CCHairAlphaBackShader holds the shader resource path and one static
 * name descriptor per parameter. CCHairAlphaBackMaterial creates, for each descriptor, a
 * CustomMaterialProperty of the matching C# type, tied to the material instance. Building a
 * material first assigns the shader taken from the static resource holder, then creates all 64
 * properties in the order the descriptors are declared. The descriptors are static and shared by
 * every material instance, while each instance owns its own property objects.
 */
using Godot;
using Welnevio;

namespace Welnevio;


/// <summary>
/// Static catalogue of the shader path and the parameter descriptors. It has no instance members,
/// so it is used only through its static fields, and the material constructor reads each of them
/// once per material it builds.
/// </summary>
public class CCHairAlphaBackShader
{
	public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/Hair/Variants/CCHairAlphaBack.gdshader" );

	/// <summary>
	/// Each descriptor is created from the parameter's name string. The descriptor kind decides
	/// which C# type the material pairs it with: Bool with bool, Color with Color, Sampler2D with
	/// Texture2D, Vector3 with Vector3, and Float with float. enabled and activateHairColor are the
	/// only two Bool descriptors.
	/// </summary>
	public static readonly BoolPropertyName enabled = BoolPropertyName.Create("enabled");
	public static readonly ColorPropertyName albedo = ColorPropertyName.Create("albedo");
	/// <summary>
	/// Name strings do not always equal field names. Twelve parameters, such as texture_albedo
	/// here, use snake_case strings behind camelCase fields. Renaming a field leaves its string
	/// untouched, and the string, not the field name, is what Create receives.
	/// </summary>
	public static readonly Sampler2DPropertyName textureAlbedo = Sampler2DPropertyName.Create("texture_albedo");
	/// <summary>
	/// hslOffset is one of three Vector3 descriptors, with highlightARange and highlightBRange.
	/// Each of the three carries its three components as a single value, not as separate floats.
	/// </summary>
	public static readonly Vector3PropertyName hslOffset = Vector3PropertyName.Create("hslOffset");
	public static readonly Sampler2DPropertyName textureBlend = Sampler2DPropertyName.Create("texture_blend");
	public static readonly FloatPropertyName blendAmount = FloatPropertyName.Create("blendAmount");
	public static readonly FloatPropertyName naturalColors = FloatPropertyName.Create("naturalColors");
	/// <summary>
	/// Sampler2D descriptors like this one are paired with Texture2D properties on the material.
	/// There are eleven of them in this list: eight named texture_* and three named *Map.
	/// </summary>
	public static readonly Sampler2DPropertyName textureOpacity = Sampler2DPropertyName.Create("texture_opacity");
	public static readonly FloatPropertyName opacity = FloatPropertyName.Create("opacity");
	public static readonly FloatPropertyName opacityGamma = FloatPropertyName.Create("opacityGamma");
	/// <summary>
	/// rootMap, flowMap and idMap keep camelCase strings identical to their field names, unlike the
	/// texture_* samplers around them.
	/// </summary>
	public static readonly Sampler2DPropertyName rootMap = Sampler2DPropertyName.Create("rootMap");
	public static readonly Sampler2DPropertyName flowMap = Sampler2DPropertyName.Create("flowMap");
	public static readonly Sampler2DPropertyName idMap = Sampler2DPropertyName.Create("idMap");
	public static readonly FloatPropertyName diffuseStrength = FloatPropertyName.Create("diffuseStrength");
	public static readonly FloatPropertyName vertexColorStrength = FloatPropertyName.Create("vertexColorStrength");
	public static readonly ColorPropertyName vertexGreyToColor = ColorPropertyName.Create("vertexGreyToColor");
	/// <summary>
	/// activateHairColor is a Bool descriptor, so its property takes a bool, not a 0 or 1 float.
	/// The strand and highlight values that follow are Float or Color.
	/// </summary>
	public static readonly BoolPropertyName activateHairColor = BoolPropertyName.Create("activateHairColor");
	public static readonly FloatPropertyName baseColorMapStrength = FloatPropertyName.Create("baseColorMapStrength");
	public static readonly ColorPropertyName strandRootColor = ColorPropertyName.Create("strandRootColor");
	public static readonly FloatPropertyName strandRootStrength = FloatPropertyName.Create("strandRootStrength");
	public static readonly ColorPropertyName strandEndColor = ColorPropertyName.Create("strandEndColor");
	public static readonly FloatPropertyName strandEndStrength = FloatPropertyName.Create("strandEndStrength");
	public static readonly FloatPropertyName strandGamma = FloatPropertyName.Create("strandGamma");
	public static readonly FloatPropertyName maximumHighlightAmount = FloatPropertyName.Create("maximumHighlightAmount");
	public static readonly FloatPropertyName highlightFadeOutStart = FloatPropertyName.Create("highlightFadeOutStart");
	public static readonly FloatPropertyName highlightFadeOutEnd = FloatPropertyName.Create("highlightFadeOutEnd");
	public static readonly FloatPropertyName highlightFadeOutPower = FloatPropertyName.Create("highlightFadeOutPower");
	public static readonly FloatPropertyName highlightFadeOutAmount = FloatPropertyName.Create("highlightFadeOutAmount");
	/// <summary>
	/// The highlight A and highlight B groups follow the same five-member pattern: a Color, a
	/// Strength float, a Range Vector3, an OverlapEnd float and an Invert float. Invert is a Float
	/// descriptor, not a Bool one.
	/// </summary>
	public static readonly ColorPropertyName highlightAColor = ColorPropertyName.Create("highlightAColor");
	public static readonly FloatPropertyName highlightAStrength = FloatPropertyName.Create("highlightAStrength");
	public static readonly Vector3PropertyName highlightARange = Vector3PropertyName.Create("highlightARange");
	public static readonly FloatPropertyName highlightAOverlapEnd = FloatPropertyName.Create("highlightAOverlapEnd");
	public static readonly FloatPropertyName highlightAInvert = FloatPropertyName.Create("highlightAInvert");
	public static readonly ColorPropertyName highlightBColor = ColorPropertyName.Create("highlightBColor");
	public static readonly FloatPropertyName highlightBStrength = FloatPropertyName.Create("highlightBStrength");
	public static readonly Vector3PropertyName highlightBRange = Vector3PropertyName.Create("highlightBRange");
	public static readonly FloatPropertyName highlightBOverlapEnd = FloatPropertyName.Create("highlightBOverlapEnd");
	public static readonly FloatPropertyName highlightBInvert = FloatPropertyName.Create("highlightBInvert");
	/// <summary>
	/// roughness and metallic each come as a float, an offset float and a texture, declared in that
	/// order. specular has no texture of its own; two specularOpacity floats follow it instead.
	/// </summary>
	public static readonly FloatPropertyName roughness = FloatPropertyName.Create("roughness");
	public static readonly FloatPropertyName roughnessOffset = FloatPropertyName.Create("roughnessOffset");
	public static readonly Sampler2DPropertyName textureRoughness = Sampler2DPropertyName.Create("texture_roughness");
	public static readonly FloatPropertyName metallic = FloatPropertyName.Create("metallic");
	public static readonly FloatPropertyName metallicOffset = FloatPropertyName.Create("metallicOffset");
	public static readonly Sampler2DPropertyName textureMetallic = Sampler2DPropertyName.Create("texture_metallic");
	public static readonly FloatPropertyName specular = FloatPropertyName.Create("specular");
	public static readonly FloatPropertyName specularOpacityAmount = FloatPropertyName.Create("specularOpacityAmount");
	public static readonly FloatPropertyName specularOpacityGamma = FloatPropertyName.Create("specularOpacityGamma");
	/// <summary>
	/// anisotropy_ratio is the first non-texture string in snake_case. emission_energy,
	/// subsurface_scattering_strength and ao_light_affect further down follow the same style, so
	/// their strings differ from their field names.
	/// </summary>
	public static readonly FloatPropertyName anisotropyRatio = FloatPropertyName.Create("anisotropy_ratio");
	public static readonly Sampler2DPropertyName textureEmission = Sampler2DPropertyName.Create("texture_emission");
	public static readonly ColorPropertyName emission = ColorPropertyName.Create("emission");
	public static readonly FloatPropertyName emissionEnergy = FloatPropertyName.Create("emission_energy");
	/// <summary>
	/// backlight is a Color descriptor; albedoToBacklightAmount and textureBacklight follow as its
	/// float and texture companions.
	/// </summary>
	public static readonly ColorPropertyName backlight = ColorPropertyName.Create("backlight");
	public static readonly FloatPropertyName albedoToBacklightAmount = FloatPropertyName.Create("albedoToBacklightAmount");
	public static readonly Sampler2DPropertyName textureBacklight = Sampler2DPropertyName.Create("texture_backlight");
	public static readonly FloatPropertyName subsurfaceScatteringStrength = FloatPropertyName.Create("subsurface_scattering_strength");
	/// <summary>
	/// The occlusion block closes the list with one texture and eight floats. rootBasedOcclusion is
	/// the last descriptor and also the last property the material constructor creates.
	/// </summary>
	public static readonly Sampler2DPropertyName textureAmbientOcclusion = Sampler2DPropertyName.Create("texture_ambient_occlusion");
	public static readonly FloatPropertyName aoLightAffect = FloatPropertyName.Create("ao_light_affect");
	public static readonly FloatPropertyName ambientOcclusion = FloatPropertyName.Create("ambientOcclusion");
	public static readonly FloatPropertyName aoGamma = FloatPropertyName.Create("aoGamma");
	public static readonly FloatPropertyName rootOcclusionAmount = FloatPropertyName.Create("rootOcclusionAmount");
	public static readonly FloatPropertyName rootOcclusionRange = FloatPropertyName.Create("rootOcclusionRange");
	public static readonly FloatPropertyName endOcclusionAmount = FloatPropertyName.Create("endOcclusionAmount");
	public static readonly FloatPropertyName endOcclusionRange = FloatPropertyName.Create("endOcclusionRange");
	public static readonly FloatPropertyName rootBasedOcclusion = FloatPropertyName.Create("rootBasedOcclusion");
}

[Tool]
public partial class CCHairAlphaBackMaterial:CustomMaterial
{
	/// <summary>
	/// Each field wraps one descriptor of CCHairAlphaBackShader, with the same name and in the same
	/// order. The fields are readonly, so the constructor is the only place they are assigned.
	/// Adding a shader parameter takes three matching edits: a descriptor in the catalogue, a field
	/// here and a line in the constructor.
	/// </summary>
	public readonly CustomMaterialProperty<bool> enabled;
	public readonly CustomMaterialProperty<Color> albedo;
	/// <summary>
	/// Texture2D fields correspond to Sampler2D descriptors. The C# type is the texture resource,
	/// while the descriptor names the shader sampler it is bound to.
	/// </summary>
	public readonly CustomMaterialProperty<Texture2D> textureAlbedo;
	/// <summary>
	/// hslOffset is a Vector3 field, matching its Vector3 descriptor, as are highlightARange and
	/// highlightBRange below.
	/// </summary>
	public readonly CustomMaterialProperty<Vector3> hslOffset;
	public readonly CustomMaterialProperty<Texture2D> textureBlend;
	public readonly CustomMaterialProperty<float> blendAmount;
	public readonly CustomMaterialProperty<float> naturalColors;
	public readonly CustomMaterialProperty<Texture2D> textureOpacity;
	public readonly CustomMaterialProperty<float> opacity;
	public readonly CustomMaterialProperty<float> opacityGamma;
	public readonly CustomMaterialProperty<Texture2D> rootMap;
	public readonly CustomMaterialProperty<Texture2D> flowMap;
	public readonly CustomMaterialProperty<Texture2D> idMap;
	public readonly CustomMaterialProperty<float> diffuseStrength;
	public readonly CustomMaterialProperty<float> vertexColorStrength;
	public readonly CustomMaterialProperty<Color> vertexGreyToColor;
	/// <summary>
	/// activateHairColor is one of only two bool fields, together with enabled; all other
	/// switch-like values here are floats.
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
	public readonly CustomMaterialProperty<Color> highlightAColor;
	public readonly CustomMaterialProperty<float> highlightAStrength;
	public readonly CustomMaterialProperty<Vector3> highlightARange;
	public readonly CustomMaterialProperty<float> highlightAOverlapEnd;
	/// <summary>
	/// highlightAInvert, like highlightBInvert, is a float rather than a bool, following its Float
	/// descriptor.
	/// </summary>
	public readonly CustomMaterialProperty<float> highlightAInvert;
	public readonly CustomMaterialProperty<Color> highlightBColor;
	public readonly CustomMaterialProperty<float> highlightBStrength;
	public readonly CustomMaterialProperty<Vector3> highlightBRange;
	public readonly CustomMaterialProperty<float> highlightBOverlapEnd;
	public readonly CustomMaterialProperty<float> highlightBInvert;
	public readonly CustomMaterialProperty<float> roughness;
	public readonly CustomMaterialProperty<float> roughnessOffset;
	public readonly CustomMaterialProperty<Texture2D> textureRoughness;
	public readonly CustomMaterialProperty<float> metallic;
	public readonly CustomMaterialProperty<float> metallicOffset;
	public readonly CustomMaterialProperty<Texture2D> textureMetallic;
	public readonly CustomMaterialProperty<float> specular;
	public readonly CustomMaterialProperty<float> specularOpacityAmount;
	public readonly CustomMaterialProperty<float> specularOpacityGamma;
	/// <summary>
	/// anisotropyRatio reaches the shader under the snake_case string held by its descriptor, not
	/// under this field name.
	/// </summary>
	public readonly CustomMaterialProperty<float> anisotropyRatio;
	public readonly CustomMaterialProperty<Texture2D> textureEmission;
	public readonly CustomMaterialProperty<Color> emission;
	public readonly CustomMaterialProperty<float> emissionEnergy;
	public readonly CustomMaterialProperty<Color> backlight;
	public readonly CustomMaterialProperty<float> albedoToBacklightAmount;
	public readonly CustomMaterialProperty<Texture2D> textureBacklight;
	public readonly CustomMaterialProperty<float> subsurfaceScatteringStrength;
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
	/// The constructor takes no arguments, so every instance starts with the same shader and the
	/// same set of properties. Godot instantiates C# resources through a parameterless constructor,
	/// which is why all setup happens here.
	/// </summary>
	public CCHairAlphaBackMaterial()
	{
		// Shader is assigned before any property is created. A property constructor that reads its
		// material therefore already finds this shader on it. The shader comes from
		// CCHairAlphaBackShader, not from CCHairAlphaShader.
		Shader = CCHairAlphaBackShader.shader.Get();

		// Each property receives this material and the descriptor with the same name. The generic
		// argument must match the descriptor kind, for example bool with BoolPropertyName and
		// Texture2D with Sampler2DPropertyName.
		enabled = new CustomMaterialProperty<bool>( this ,CCHairAlphaBackShader.enabled);
		albedo = new CustomMaterialProperty<Color>( this ,CCHairAlphaBackShader.albedo);
		// Texture properties take Texture2D even though their descriptors are
		// Sampler2DPropertyName; the other kinds use the same type name on both sides.
		textureAlbedo = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.textureAlbedo);
		hslOffset = new CustomMaterialProperty<Vector3>( this ,CCHairAlphaBackShader.hslOffset);
		textureBlend = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.textureBlend);
		blendAmount = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.blendAmount);
		naturalColors = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.naturalColors);
		textureOpacity = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.textureOpacity);
		opacity = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.opacity);
		opacityGamma = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.opacityGamma);
		rootMap = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.rootMap);
		flowMap = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.flowMap);
		idMap = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.idMap);
		diffuseStrength = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.diffuseStrength);
		vertexColorStrength = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.vertexColorStrength);
		vertexGreyToColor = new CustomMaterialProperty<Color>( this ,CCHairAlphaBackShader.vertexGreyToColor);
		// activateHairColor is the second and last bool property; the strand and highlight
		// properties after it are floats or Colors.
		activateHairColor = new CustomMaterialProperty<bool>( this ,CCHairAlphaBackShader.activateHairColor);
		baseColorMapStrength = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.baseColorMapStrength);
		strandRootColor = new CustomMaterialProperty<Color>( this ,CCHairAlphaBackShader.strandRootColor);
		strandRootStrength = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.strandRootStrength);
		strandEndColor = new CustomMaterialProperty<Color>( this ,CCHairAlphaBackShader.strandEndColor);
		strandEndStrength = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.strandEndStrength);
		strandGamma = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.strandGamma);
		maximumHighlightAmount = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.maximumHighlightAmount);
		highlightFadeOutStart = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightFadeOutStart);
		highlightFadeOutEnd = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightFadeOutEnd);
		highlightFadeOutPower = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightFadeOutPower);
		highlightFadeOutAmount = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightFadeOutAmount);
		highlightAColor = new CustomMaterialProperty<Color>( this ,CCHairAlphaBackShader.highlightAColor);
		highlightAStrength = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightAStrength);
		// highlightARange is built with Vector3 to match its Vector3 descriptor; the same pairing
		// holds for hslOffset and highlightBRange.
		highlightARange = new CustomMaterialProperty<Vector3>( this ,CCHairAlphaBackShader.highlightARange);
		highlightAOverlapEnd = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightAOverlapEnd);
		highlightAInvert = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightAInvert);
		highlightBColor = new CustomMaterialProperty<Color>( this ,CCHairAlphaBackShader.highlightBColor);
		highlightBStrength = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightBStrength);
		highlightBRange = new CustomMaterialProperty<Vector3>( this ,CCHairAlphaBackShader.highlightBRange);
		highlightBOverlapEnd = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightBOverlapEnd);
		highlightBInvert = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.highlightBInvert);
		roughness = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.roughness);
		roughnessOffset = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.roughnessOffset);
		textureRoughness = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.textureRoughness);
		metallic = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.metallic);
		metallicOffset = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.metallicOffset);
		textureMetallic = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.textureMetallic);
		specular = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.specular);
		specularOpacityAmount = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.specularOpacityAmount);
		specularOpacityGamma = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.specularOpacityGamma);
		// anisotropyRatio is bound to the descriptor whose string is anisotropy_ratio. Renaming
		// this field does not change which shader parameter it addresses.
		anisotropyRatio = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.anisotropyRatio);
		textureEmission = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.textureEmission);
		emission = new CustomMaterialProperty<Color>( this ,CCHairAlphaBackShader.emission);
		emissionEnergy = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.emissionEnergy);
		backlight = new CustomMaterialProperty<Color>( this ,CCHairAlphaBackShader.backlight);
		albedoToBacklightAmount = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.albedoToBacklightAmount);
		textureBacklight = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.textureBacklight);
		subsurfaceScatteringStrength = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.subsurfaceScatteringStrength);
		textureAmbientOcclusion = new CustomMaterialProperty<Texture2D>( this ,CCHairAlphaBackShader.textureAmbientOcclusion);
		aoLightAffect = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.aoLightAffect);
		ambientOcclusion = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.ambientOcclusion);
		aoGamma = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.aoGamma);
		rootOcclusionAmount = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.rootOcclusionAmount);
		rootOcclusionRange = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.rootOcclusionRange);
		endOcclusionAmount = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.endOcclusionAmount);
		endOcclusionRange = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.endOcclusionRange);
		// rootBasedOcclusion is built last. By this point each of the 64 readonly fields has been
		// given a new property object, so none is still null once the constructor returns
		// normally.
		rootBasedOcclusion = new CustomMaterialProperty<float>( this ,CCHairAlphaBackShader.rootBasedOcclusion);
	}
}
