/*
 * Declares the parameter catalogue for a second hair shader variant: the shader path plus one
 * static name descriptor per parameter. Its 64 descriptors have the same names, kinds and order as
 * those in CCHairAlphaBackShader. The two classes differ only in the shader path,
 * CCHairAlpha.gdshader instead of CCHairAlphaBack.gdshader. Because the lists are separate and not
 * shared, a parameter added to or renamed in one shader variant must be changed in every catalogue
 * that should know of it.
 */
using Godot;
using Welnevio;

namespace Welnevio;


/// <summary>
/// Static holder with no instance state. Callers reach the shader and the descriptors through the
/// class name, the way CCHairAlphaBackMaterial uses CCHairAlphaBackShader.
/// </summary>
public class CCHairAlphaShader
{
	/// <summary>
	/// Path of this variant. It sits in the same Variants folder as the back variant, so the two
	/// catalogues point at sibling files and can drift apart only through these strings.
	/// </summary>
	public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/Hair/Variants/CCHairAlpha.gdshader" );

	/// <summary>
	/// As in the back variant, the descriptor kind fixes the C# value type a property built from it
	/// carries: Bool to bool, Color to Color, Sampler2D to Texture2D, Vector3 to Vector3 and Float
	/// to float.
	/// </summary>
	public static readonly BoolPropertyName enabled = BoolPropertyName.Create("enabled");
	public static readonly ColorPropertyName albedo = ColorPropertyName.Create("albedo");
	/// <summary>
	/// The strings here are the parameter names handed to Create. Twelve of them are snake_case
	/// behind camelCase fields, for example texture_albedo here and anisotropy_ratio further down.
	/// </summary>
	public static readonly Sampler2DPropertyName textureAlbedo = Sampler2DPropertyName.Create("texture_albedo");
	public static readonly Vector3PropertyName hslOffset = Vector3PropertyName.Create("hslOffset");
	public static readonly Sampler2DPropertyName textureBlend = Sampler2DPropertyName.Create("texture_blend");
	public static readonly FloatPropertyName blendAmount = FloatPropertyName.Create("blendAmount");
	public static readonly FloatPropertyName naturalColors = FloatPropertyName.Create("naturalColors");
	public static readonly Sampler2DPropertyName textureOpacity = Sampler2DPropertyName.Create("texture_opacity");
	public static readonly FloatPropertyName opacity = FloatPropertyName.Create("opacity");
	public static readonly FloatPropertyName opacityGamma = FloatPropertyName.Create("opacityGamma");
	public static readonly Sampler2DPropertyName rootMap = Sampler2DPropertyName.Create("rootMap");
	public static readonly Sampler2DPropertyName flowMap = Sampler2DPropertyName.Create("flowMap");
	public static readonly Sampler2DPropertyName idMap = Sampler2DPropertyName.Create("idMap");
	public static readonly FloatPropertyName diffuseStrength = FloatPropertyName.Create("diffuseStrength");
	public static readonly FloatPropertyName vertexColorStrength = FloatPropertyName.Create("vertexColorStrength");
	public static readonly ColorPropertyName vertexGreyToColor = ColorPropertyName.Create("vertexGreyToColor");
	/// <summary>
	/// activateHairColor and enabled are the only Bool descriptors in this list; switch-like values
	/// elsewhere, such as the highlight Invert entries, are Float.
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
	/// Highlight A and B again follow the same pattern: a Color, a Strength float, a Range Vector3,
	/// an OverlapEnd float and an Invert float.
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
	/// anisotropy_ratio is the first non-texture string in snake_case, followed later by
	/// emission_energy, subsurface_scattering_strength and ao_light_affect.
	/// </summary>
	public static readonly FloatPropertyName anisotropyRatio = FloatPropertyName.Create("anisotropy_ratio");
	public static readonly Sampler2DPropertyName textureEmission = Sampler2DPropertyName.Create("texture_emission");
	public static readonly ColorPropertyName emission = ColorPropertyName.Create("emission");
	public static readonly FloatPropertyName emissionEnergy = FloatPropertyName.Create("emission_energy");
	public static readonly ColorPropertyName backlight = ColorPropertyName.Create("backlight");
	public static readonly FloatPropertyName albedoToBacklightAmount = FloatPropertyName.Create("albedoToBacklightAmount");
	public static readonly Sampler2DPropertyName textureBacklight = Sampler2DPropertyName.Create("texture_backlight");
	public static readonly FloatPropertyName subsurfaceScatteringStrength = FloatPropertyName.Create("subsurface_scattering_strength");
	/// <summary>
	/// The occlusion block closes the list with one Sampler2D and eight Float descriptors, the same
	/// as in the back variant.
	/// </summary>
	public static readonly Sampler2DPropertyName textureAmbientOcclusion = Sampler2DPropertyName.Create("texture_ambient_occlusion");
	public static readonly FloatPropertyName aoLightAffect = FloatPropertyName.Create("ao_light_affect");
	public static readonly FloatPropertyName ambientOcclusion = FloatPropertyName.Create("ambientOcclusion");
	public static readonly FloatPropertyName aoGamma = FloatPropertyName.Create("aoGamma");
	public static readonly FloatPropertyName rootOcclusionAmount = FloatPropertyName.Create("rootOcclusionAmount");
	public static readonly FloatPropertyName rootOcclusionRange = FloatPropertyName.Create("rootOcclusionRange");
	public static readonly FloatPropertyName endOcclusionAmount = FloatPropertyName.Create("endOcclusionAmount");
	public static readonly FloatPropertyName endOcclusionRange = FloatPropertyName.Create("endOcclusionRange");
	/// <summary>
	/// Last descriptor. Keeping the order identical to CCHairAlphaBackShader lets the two lists be
	/// compared entry by entry.
	/// </summary>
	public static readonly FloatPropertyName rootBasedOcclusion = FloatPropertyName.Create("rootBasedOcclusion");
}
