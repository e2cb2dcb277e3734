/*
 * Holds the named shader parameters of the hair shadow shader variant as static descriptors, next
 * to a cached handle to the shader resource itself. Each descriptor is created once from its
 * parameter name string through a typed factory: BoolPropertyName, ColorPropertyName,
 * Sampler2DPropertyName, Vector3PropertyName or FloatPropertyName. Code can then refer to a
 * parameter through a typed field instead of spelling the string again. All members are static
 * readonly and are initialized in declaration order the first time the class is used. The class
 * keeps no per-instance state.
 */
using Godot;

namespace Welnevio
{
	/// <summary>
	/// Not marked static, but every member is static, so nothing here depends on an instance being
	/// created.
	/// </summary>
	public class CCHairShadowShader
	{	
		/// <summary>
		/// The path names a .gdshader resource inside the project; CachedResource holds it so the
		/// shader can be fetched through Get, as CCHairScissorMaterial does with the shader field
		/// of its own shader class.
		/// </summary>
		public static readonly CachedResource<Godot.Shader> shader = new("res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/Hair/Variants/CCHairShadow.gdshader");
		/// <summary>
		/// The string passed to Create is the shader-side name. Field names are C# camelCase while
		/// several strings use snake_case, for example textureAlbedo maps to texture_albedo, so
		/// renaming a field stays local to C# but changing a string changes which parameter is
		/// addressed.
		/// </summary>
		public static readonly BoolPropertyName enabled = BoolPropertyName.Create( "enabled" );
		public static readonly ColorPropertyName albedo = ColorPropertyName.Create( "albedo" );
		/// <summary>
		/// Sampler2DPropertyName is used for every texture slot, including rootMap, flowMap and
		/// idMap below, whose strings have no texture_ prefix.
		/// </summary>
		public static readonly Sampler2DPropertyName textureAlbedo = Sampler2DPropertyName.Create( "texture_albedo" );
		public static readonly Vector3PropertyName hslOffset = Vector3PropertyName.Create( "hslOffset" );
		public static readonly Sampler2DPropertyName textureBlend = Sampler2DPropertyName.Create( "texture_blend" );
		public static readonly FloatPropertyName blendAmount = FloatPropertyName.Create( "blendAmount" );
		public static readonly FloatPropertyName naturalColors = FloatPropertyName.Create( "naturalColors" );
		public static readonly Sampler2DPropertyName textureOpacity = Sampler2DPropertyName.Create( "texture_opacity" );
		public static readonly FloatPropertyName opacity = FloatPropertyName.Create( "opacity" );
		public static readonly FloatPropertyName opacityGamma = FloatPropertyName.Create( "opacityGamma" );
		/// <summary>
		/// The six opacity far and blur entries from here down to opacityFarPower, plus extending,
		/// have no counterpart among the handles CCHairScissorMaterial builds, while that
		/// material's alphaScissorTreshold has none here.
		/// </summary>
		public static readonly FloatPropertyName opacityFarScale = FloatPropertyName.Create( "opacityFarScale" );
		public static readonly FloatPropertyName opacityBlur = FloatPropertyName.Create( "opacityBlur" );
		public static readonly FloatPropertyName opacityBlurFarScale = FloatPropertyName.Create( "opacityBlurFarScale" );
		public static readonly FloatPropertyName opacityFarStart = FloatPropertyName.Create( "opacityFarStart" );
		public static readonly FloatPropertyName opacityFarRange = FloatPropertyName.Create( "opacityFarRange" );
		public static readonly FloatPropertyName opacityFarPower = FloatPropertyName.Create( "opacityFarPower" );
		public static readonly FloatPropertyName extending = FloatPropertyName.Create( "extending" );
		public static readonly Sampler2DPropertyName rootMap = Sampler2DPropertyName.Create( "rootMap" );
		public static readonly Sampler2DPropertyName flowMap = Sampler2DPropertyName.Create( "flowMap" );
		public static readonly Sampler2DPropertyName idMap = Sampler2DPropertyName.Create( "idMap" );
		public static readonly FloatPropertyName diffuseStrength = FloatPropertyName.Create( "diffuseStrength" );
		public static readonly FloatPropertyName vertexColorStrength = FloatPropertyName.Create( "vertexColorStrength" );
		public static readonly ColorPropertyName vertexGreyToColor = ColorPropertyName.Create( "vertexGreyToColor" );
		/// <summary>
		/// activateHairColor is a bool descriptor while the invert entries further down are floats,
		/// so the descriptor type, not the name, shows what kind of value each parameter takes.
		/// </summary>
		public static readonly BoolPropertyName activateHairColor = BoolPropertyName.Create( "activateHairColor" );
		public static readonly FloatPropertyName baseColorMapStrength = FloatPropertyName.Create( "baseColorMapStrength" );
		public static readonly ColorPropertyName strandRootColor = ColorPropertyName.Create( "strandRootColor" );
		public static readonly FloatPropertyName strandRootStrength = FloatPropertyName.Create( "strandRootStrength" );
		public static readonly ColorPropertyName strandEndColor = ColorPropertyName.Create( "strandEndColor" );
		public static readonly FloatPropertyName strandEndStrength = FloatPropertyName.Create( "strandEndStrength" );
		public static readonly FloatPropertyName strandGamma = FloatPropertyName.Create( "strandGamma" );
		public static readonly FloatPropertyName maximumHighlightAmount = FloatPropertyName.Create( "maximumHighlightAmount" );
		public static readonly FloatPropertyName highlightFadeOutStart = FloatPropertyName.Create( "highlightFadeOutStart" );
		public static readonly FloatPropertyName highlightFadeOutEnd = FloatPropertyName.Create( "highlightFadeOutEnd" );
		public static readonly FloatPropertyName highlightFadeOutPower = FloatPropertyName.Create( "highlightFadeOutPower" );
		public static readonly FloatPropertyName highlightFadeOutAmount = FloatPropertyName.Create( "highlightFadeOutAmount" );
		/// <summary>
		/// The A and B highlight descriptors repeat the same five-entry pattern of color, strength,
		/// range, overlap end and invert, with one string per entry.
		/// </summary>
		public static readonly ColorPropertyName highlightAColor = ColorPropertyName.Create( "highlightAColor" );
		public static readonly FloatPropertyName highlightAStrength = FloatPropertyName.Create( "highlightAStrength" );
		/// <summary>
		/// highlightARange and highlightBRange use Vector3PropertyName, the same kind as hslOffset,
		/// so each takes three numbers at once.
		/// </summary>
		public static readonly Vector3PropertyName highlightARange = Vector3PropertyName.Create( "highlightARange" );
		public static readonly FloatPropertyName highlightAOverlapEnd = FloatPropertyName.Create( "highlightAOverlapEnd" );
		public static readonly FloatPropertyName highlightAInvert = FloatPropertyName.Create( "highlightAInvert" );
		public static readonly ColorPropertyName highlightBColor = ColorPropertyName.Create( "highlightBColor" );
		public static readonly FloatPropertyName highlightBStrength = FloatPropertyName.Create( "highlightBStrength" );
		public static readonly Vector3PropertyName highlightBRange = Vector3PropertyName.Create( "highlightBRange" );
		public static readonly FloatPropertyName highlightBOverlapEnd = FloatPropertyName.Create( "highlightBOverlapEnd" );
		public static readonly FloatPropertyName highlightBInvert = FloatPropertyName.Create( "highlightBInvert" );
		public static readonly FloatPropertyName roughness = FloatPropertyName.Create( "roughness" );
		public static readonly FloatPropertyName roughnessOffset = FloatPropertyName.Create( "roughnessOffset" );
		public static readonly Sampler2DPropertyName textureRoughness = Sampler2DPropertyName.Create( "texture_roughness" );
		public static readonly FloatPropertyName metallic = FloatPropertyName.Create( "metallic" );
		public static readonly FloatPropertyName metallicOffset = FloatPropertyName.Create( "metallicOffset" );
		public static readonly Sampler2DPropertyName textureMetallic = Sampler2DPropertyName.Create( "texture_metallic" );
		public static readonly FloatPropertyName specular = FloatPropertyName.Create( "specular" );
		public static readonly FloatPropertyName specularOpacityAmount = FloatPropertyName.Create( "specularOpacityAmount" );
		public static readonly FloatPropertyName specularOpacityGamma = FloatPropertyName.Create( "specularOpacityGamma" );
		/// <summary>
		/// anisotropy_ratio, emission_energy, subsurface_scattering_strength and ao_light_affect
		/// keep snake_case strings, while neighbouring entries such as albedoToBacklightAmount are
		/// camelCase; when adding a parameter, copy its string exactly rather than deriving it from
		/// the field name.
		/// </summary>
		public static readonly FloatPropertyName anisotropyRatio = FloatPropertyName.Create( "anisotropy_ratio" );
		public static readonly Sampler2DPropertyName textureEmission = Sampler2DPropertyName.Create( "texture_emission" );
		public static readonly ColorPropertyName emission = ColorPropertyName.Create( "emission" );
		public static readonly FloatPropertyName emissionEnergy = FloatPropertyName.Create( "emission_energy" );
		public static readonly ColorPropertyName backlight = ColorPropertyName.Create( "backlight" );
		public static readonly FloatPropertyName albedoToBacklightAmount = FloatPropertyName.Create( "albedoToBacklightAmount" );
		public static readonly Sampler2DPropertyName textureBacklight = Sampler2DPropertyName.Create( "texture_backlight" );
		public static readonly FloatPropertyName subsurfaceScatteringStrength = FloatPropertyName.Create( "subsurface_scattering_strength" );
		public static readonly Sampler2DPropertyName textureAmbientOcclusion = Sampler2DPropertyName.Create( "texture_ambient_occlusion" );
		public static readonly FloatPropertyName aoLightAffect = FloatPropertyName.Create( "ao_light_affect" );
		public static readonly FloatPropertyName ambientOcclusion = FloatPropertyName.Create( "ambientOcclusion" );
		public static readonly FloatPropertyName aoGamma = FloatPropertyName.Create( "aoGamma" );
		public static readonly FloatPropertyName rootOcclusionAmount = FloatPropertyName.Create( "rootOcclusionAmount" );
		public static readonly FloatPropertyName rootOcclusionRange = FloatPropertyName.Create( "rootOcclusionRange" );
		public static readonly FloatPropertyName endOcclusionAmount = FloatPropertyName.Create( "endOcclusionAmount" );
		public static readonly FloatPropertyName endOcclusionRange = FloatPropertyName.Create( "endOcclusionRange" );
		/// <summary>
		/// rootBasedOcclusion ends the list, as it also ends the handles built in
		/// CCHairScissorMaterial's constructor from that material's own shader class.
		/// </summary>
		public static readonly FloatPropertyName rootBasedOcclusion = FloatPropertyName.Create( "rootBasedOcclusion" );
	}
}
