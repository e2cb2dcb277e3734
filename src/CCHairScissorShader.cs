/*
 * Gathers, for the scissor variant of the hair shader, a static reference to its shader resource
 * and one typed name object per shader uniform. Material code can then name parameters through
 * fields instead of repeating strings. Every member is static readonly and is set by its
 * initialiser, in declaration order, before any is first read. The class has no methods and no
 * other state. Each name comes from the Create factory of the class matching the uniform's kind:
 * BoolPropertyName, ColorPropertyName, Sampler2DPropertyName, Vector3PropertyName or
 * FloatPropertyName.
 */
using Godot;

namespace Welnevio;

/// <summary>
/// The class is neither static nor partial and has no instance members, so creating an instance
/// gives nothing; all use goes through the static fields.
/// </summary>
public class CCHairScissorShader
{
	/// <summary>
	/// The string is a Godot resource path into the project, handed to CachedResource once when the
	/// type initialises. Moving or renaming the .gdshader file means updating this path.
	/// </summary>
	public static readonly CachedResource<Godot.Shader> shader = new CachedResource<Godot.Shader> ( "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/Hair/Variants/CCHairScissor.gdshader" );

	/// <summary>
	/// Each string passed to Create must equal the uniform name in the .gdshader exactly, including
	/// case and underscores. The C# field name plays no part in the lookup.
	/// </summary>
	public static readonly BoolPropertyName enabled                       = BoolPropertyName.Create ( "enabled" );
	public static readonly ColorPropertyName albedo                       = ColorPropertyName.Create ( "albedo" );
	/// <summary>
	/// Here the field and the string differ in style: textureAlbedo maps to "texture_albedo". The
	/// next line keeps the same spelling for both, hslOffset and "hslOffset", so each entry must be
	/// checked against the shader on its own.
	/// </summary>
	public static readonly Sampler2DPropertyName textureAlbedo                  = Sampler2DPropertyName.Create ( "texture_albedo" );
	public static readonly Vector3PropertyName hslOffset                       = Vector3PropertyName.Create ( "hslOffset" );
	public static readonly Sampler2DPropertyName textureBlend                   = Sampler2DPropertyName.Create ( "texture_blend" );
	public static readonly FloatPropertyName blendAmount                     = FloatPropertyName.Create ( "blendAmount" );
	public static readonly FloatPropertyName naturalColors                   = FloatPropertyName.Create ( "naturalColors" );
	public static readonly Sampler2DPropertyName textureOpacity                 = Sampler2DPropertyName.Create ( "texture_opacity" );
	public static readonly FloatPropertyName opacity                         = FloatPropertyName.Create ( "opacity" );
	public static readonly FloatPropertyName opacityGamma                    = FloatPropertyName.Create ( "opacityGamma" );
	/// <summary>
	/// This slot is alphaScissorTreshold, spelled as written, where the material's fields use
	/// alphaDiscardTreshold from CCHairShader. Code shared between the two name lists has to handle
	/// this one entry separately.
	/// </summary>
	public static readonly FloatPropertyName alphaScissorTreshold            = FloatPropertyName.Create ( "alphaScissorTreshold" );
	/// <summary>
	/// rootMap, flowMap and idMap are samplers but keep camelCase strings, unlike the texture_
	/// prefixed samplers around them.
	/// </summary>
	public static readonly Sampler2DPropertyName rootMap                        = Sampler2DPropertyName.Create ( "rootMap" );
	public static readonly Sampler2DPropertyName flowMap                        = Sampler2DPropertyName.Create ( "flowMap" );
	public static readonly Sampler2DPropertyName idMap                          = Sampler2DPropertyName.Create ( "idMap" );
	public static readonly FloatPropertyName diffuseStrength                 = FloatPropertyName.Create ( "diffuseStrength" );
	public static readonly FloatPropertyName vertexColorStrength             = FloatPropertyName.Create ( "vertexColorStrength" );
	public static readonly ColorPropertyName vertexGreyToColor               = ColorPropertyName.Create ( "vertexGreyToColor" );
	/// <summary>
	/// A BoolPropertyName, so the uniform it names is expected to hold a boolean.
	/// </summary>
	public static readonly BoolPropertyName activateHairColor               = BoolPropertyName.Create ( "activateHairColor" );
	public static readonly FloatPropertyName baseColorMapStrength            = FloatPropertyName.Create ( "baseColorMapStrength" );
	public static readonly ColorPropertyName strandRootColor                = ColorPropertyName.Create ( "strandRootColor" );
	public static readonly FloatPropertyName strandRootStrength              = FloatPropertyName.Create ( "strandRootStrength" );
	public static readonly ColorPropertyName strandEndColor                 = ColorPropertyName.Create ( "strandEndColor" );
	public static readonly FloatPropertyName strandEndStrength               = FloatPropertyName.Create ( "strandEndStrength" );
	public static readonly FloatPropertyName strandGamma                     = FloatPropertyName.Create ( "strandGamma" );
	public static readonly FloatPropertyName maximumHighlightAmount          = FloatPropertyName.Create ( "maximumHighlightAmount" );
	public static readonly FloatPropertyName highlightFadeOutStart           = FloatPropertyName.Create ( "highlightFadeOutStart" );
	public static readonly FloatPropertyName highlightFadeOutEnd             = FloatPropertyName.Create ( "highlightFadeOutEnd" );
	public static readonly FloatPropertyName highlightFadeOutPower           = FloatPropertyName.Create ( "highlightFadeOutPower" );
	public static readonly FloatPropertyName highlightFadeOutAmount          = FloatPropertyName.Create ( "highlightFadeOutAmount" );
	public static readonly ColorPropertyName highlightAColor                = ColorPropertyName.Create ( "highlightAColor" );
	public static readonly FloatPropertyName highlightAStrength              = FloatPropertyName.Create ( "highlightAStrength" );
	/// <summary>
	/// highlightARange and highlightBRange are Vector3 names, unlike the scalar and colour
	/// highlight entries around them.
	/// </summary>
	public static readonly Vector3PropertyName highlightARange                  = Vector3PropertyName.Create ( "highlightARange" );
	public static readonly FloatPropertyName highlightAOverlapEnd            = FloatPropertyName.Create ( "highlightAOverlapEnd" );
	public static readonly FloatPropertyName highlightAInvert                = FloatPropertyName.Create ( "highlightAInvert" );
	public static readonly ColorPropertyName highlightBColor                = ColorPropertyName.Create ( "highlightBColor" );
	public static readonly FloatPropertyName highlightBStrength              = FloatPropertyName.Create ( "highlightBStrength" );
	public static readonly Vector3PropertyName highlightBRange                  = Vector3PropertyName.Create ( "highlightBRange" );
	public static readonly FloatPropertyName highlightBOverlapEnd            = FloatPropertyName.Create ( "highlightBOverlapEnd" );
	public static readonly FloatPropertyName highlightBInvert                = FloatPropertyName.Create ( "highlightBInvert" );
	public static readonly FloatPropertyName roughness                       = FloatPropertyName.Create ( "roughness" );
	public static readonly FloatPropertyName roughnessOffset                 = FloatPropertyName.Create ( "roughnessOffset" );
	public static readonly Sampler2DPropertyName textureRoughness               = Sampler2DPropertyName.Create ( "texture_roughness" );
	public static readonly FloatPropertyName metallic                        = FloatPropertyName.Create ( "metallic" );
	public static readonly FloatPropertyName metallicOffset                  = FloatPropertyName.Create ( "metallicOffset" );
	public static readonly Sampler2DPropertyName textureMetallic                = Sampler2DPropertyName.Create ( "texture_metallic" );
	public static readonly FloatPropertyName specular                       = FloatPropertyName.Create ( "specular" );
	public static readonly FloatPropertyName specularOpacityAmount          = FloatPropertyName.Create ( "specularOpacityAmount" );
	public static readonly FloatPropertyName specularOpacityGamma           = FloatPropertyName.Create ( "specularOpacityGamma" );
	/// <summary>
	/// The C# camelCase anisotropyRatio maps to "anisotropy_ratio". A search for the C# name will
	/// not find the shader uniform.
	/// </summary>
	public static readonly FloatPropertyName anisotropyRatio                = FloatPropertyName.Create ( "anisotropy_ratio" );
	public static readonly Sampler2DPropertyName textureEmission              = Sampler2DPropertyName.Create ( "texture_emission" );
	public static readonly ColorPropertyName emission                       = ColorPropertyName.Create ( "emission" );
	/// <summary>
	/// emissionEnergy maps to "emission_energy", while emission on the line before keeps the same
	/// word on both sides.
	/// </summary>
	public static readonly FloatPropertyName emissionEnergy                 = FloatPropertyName.Create ( "emission_energy" );
	public static readonly ColorPropertyName backlight                      = ColorPropertyName.Create ( "backlight" );
	public static readonly FloatPropertyName albedoToBacklightAmount       = FloatPropertyName.Create ( "albedoToBacklightAmount" );
	public static readonly Sampler2DPropertyName textureBacklight             = Sampler2DPropertyName.Create ( "texture_backlight" );
	/// <summary>
	/// Maps subsurfaceScatteringStrength to "subsurface_scattering_strength".
	/// </summary>
	public static readonly FloatPropertyName subsurfaceScatteringStrength = FloatPropertyName.Create ( "subsurface_scattering_strength" );
	public static readonly Sampler2DPropertyName textureAmbientOcclusion        = Sampler2DPropertyName.Create ( "texture_ambient_occlusion" );
	/// <summary>
	/// aoLightAffect uses "ao_light_affect", yet ambientOcclusion and aoGamma just below stay
	/// camelCase. A single uniform renamed in the shader has to be matched here by hand.
	/// </summary>
	public static readonly FloatPropertyName aoLightAffect                   = FloatPropertyName.Create ( "ao_light_affect" );
	public static readonly FloatPropertyName ambientOcclusion                = FloatPropertyName.Create ( "ambientOcclusion" );
	public static readonly FloatPropertyName aoGamma                         = FloatPropertyName.Create ( "aoGamma" );
	public static readonly FloatPropertyName rootOcclusionAmount             = FloatPropertyName.Create ( "rootOcclusionAmount" );
	public static readonly FloatPropertyName rootOcclusionRange              = FloatPropertyName.Create ( "rootOcclusionRange" );
	public static readonly FloatPropertyName endOcclusionAmount              = FloatPropertyName.Create ( "endOcclusionAmount" );
	public static readonly FloatPropertyName endOcclusionRange               = FloatPropertyName.Create ( "endOcclusionRange" );
	/// <summary>
	/// Last entry. Its string is camelCase and matches the field name.
	/// </summary>
	public static readonly FloatPropertyName rootBasedOcclusion              = FloatPropertyName.Create ( "rootBasedOcclusion" );
}
