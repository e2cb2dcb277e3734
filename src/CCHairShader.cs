/*
 * Holds the shader for the CCHair variant and the names used to reach its uniforms, all as static
 * readonly fields with no instance state. The runtime initializes these fields once, in
 * declaration order, before any caller first reads one of them. Each name object comes from a
 * Create call on a wrapper type that matches the value kind, so a property handle of the same kind
 * can accept it. The C# member names match the field names on CCHairDiscardMaterial, though that
 * material reads its names from CCHairDiscardShader.
 */
using Godot;

namespace Welnevio
{
  /// <summary>
  /// Only static members are declared, so callers reach everything through the class name and never
  /// need an instance.
  /// </summary>
  public class 
  CCHairShader
  {
    public static readonly CachedResource<Shader> shader = new( "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/Hair/Variants/CCHair.gdshader" );

    /// <summary>
    /// The string passed to Create, not the C# member name, is what must equal the uniform name in
    /// the shader source, and shader uniform names are case-sensitive.
    /// </summary>
    public static readonly BoolPropertyName enabled                       = BoolPropertyName.Create( "enabled" );
    public static readonly ColorPropertyName albedo                       = ColorPropertyName.Create( "albedo" );
    /// <summary>
    /// textureAlbedo maps to "texture_albedo": the member is camelCase while the string keeps the
    /// underscore form. Renaming the member is harmless, but the string must only change together
    /// with the shader.
    /// </summary>
    public static readonly Sampler2DPropertyName textureAlbedo            = Sampler2DPropertyName.Create( "texture_albedo" );
    /// <summary>
    /// hslOffset uses a Vector3PropertyName, which matches the Vector3 handle of the same name on
    /// the material.
    /// </summary>
    public static readonly Vector3PropertyName hslOffset                  = Vector3PropertyName.Create( "hslOffset" );
    public static readonly Sampler2DPropertyName textureBlend             = Sampler2DPropertyName.Create( "texture_blend" );
    public static readonly FloatPropertyName blendAmount                  = FloatPropertyName.Create( "blendAmount" );
    public static readonly FloatPropertyName naturalColors                = FloatPropertyName.Create( "naturalColors" );
    public static readonly Sampler2DPropertyName textureOpacity           = Sampler2DPropertyName.Create( "texture_opacity" );
    public static readonly FloatPropertyName opacity                      = FloatPropertyName.Create( "opacity" );
    public static readonly FloatPropertyName opacityGamma                 = FloatPropertyName.Create( "opacityGamma" );
    /// <summary>
    /// The string keeps the spelling alphaDiscardTreshold, so that exact spelling must be the
    /// uniform name in the shader.
    /// </summary>
    public static readonly FloatPropertyName alphaDiscardTreshold         = FloatPropertyName.Create( "alphaDiscardTreshold" );
    public static readonly Sampler2DPropertyName rootMap                  = Sampler2DPropertyName.Create( "rootMap" );
    public static readonly Sampler2DPropertyName flowMap                  = Sampler2DPropertyName.Create( "flowMap" );
    public static readonly Sampler2DPropertyName idMap                    = Sampler2DPropertyName.Create( "idMap" );
    public static readonly FloatPropertyName diffuseStrength              = FloatPropertyName.Create( "diffuseStrength" );
    public static readonly FloatPropertyName vertexColorStrength          = FloatPropertyName.Create( "vertexColorStrength" );
    public static readonly ColorPropertyName vertexGreyToColor            = ColorPropertyName.Create( "vertexGreyToColor" );
    /// <summary>
    /// activateHairColor and enabled are the only BoolPropertyName members here. Settings such as
    /// highlightAInvert and highlightBInvert take a FloatPropertyName instead.
    /// </summary>
    public static readonly BoolPropertyName activateHairColor             = BoolPropertyName.Create( "activateHairColor" );
    public static readonly FloatPropertyName baseColorMapStrength         = FloatPropertyName.Create( "baseColorMapStrength" );
    public static readonly ColorPropertyName strandRootColor              = ColorPropertyName.Create( "strandRootColor" );
    public static readonly FloatPropertyName strandRootStrength           = FloatPropertyName.Create( "strandRootStrength" );
    public static readonly ColorPropertyName strandEndColor               = ColorPropertyName.Create( "strandEndColor" );
    public static readonly FloatPropertyName strandEndStrength            = FloatPropertyName.Create( "strandEndStrength" );
    public static readonly FloatPropertyName strandGamma                  = FloatPropertyName.Create( "strandGamma" );
    public static readonly FloatPropertyName maximumHighlightAmount       = FloatPropertyName.Create( "maximumHighlightAmount" );
    public static readonly FloatPropertyName highlightFadeOutStart        = FloatPropertyName.Create( "highlightFadeOutStart" );
    public static readonly FloatPropertyName highlightFadeOutEnd          = FloatPropertyName.Create( "highlightFadeOutEnd" );
    public static readonly FloatPropertyName highlightFadeOutPower        = FloatPropertyName.Create( "highlightFadeOutPower" );
    public static readonly FloatPropertyName highlightFadeOutAmount       = FloatPropertyName.Create( "highlightFadeOutAmount" );
    /// <summary>
    /// The highlight A and highlight B groups declare the same five kinds in the same order (color,
    /// strength, Vector3 range, overlap end and invert), each with its own string.
    /// </summary>
    public static readonly ColorPropertyName highlightAColor              = ColorPropertyName.Create( "highlightAColor" );
    public static readonly FloatPropertyName highlightAStrength           = FloatPropertyName.Create( "highlightAStrength" );
    public static readonly Vector3PropertyName highlightARange            = Vector3PropertyName.Create( "highlightARange" );
    public static readonly FloatPropertyName highlightAOverlapEnd         = FloatPropertyName.Create( "highlightAOverlapEnd" );
    public static readonly FloatPropertyName highlightAInvert             = FloatPropertyName.Create( "highlightAInvert" );
    public static readonly ColorPropertyName highlightBColor              = ColorPropertyName.Create( "highlightBColor" );
    public static readonly FloatPropertyName highlightBStrength           = FloatPropertyName.Create( "highlightBStrength" );
    public static readonly Vector3PropertyName highlightBRange            = Vector3PropertyName.Create( "highlightBRange" );
    public static readonly FloatPropertyName highlightBOverlapEnd         = FloatPropertyName.Create( "highlightBOverlapEnd" );
    public static readonly FloatPropertyName highlightBInvert             = FloatPropertyName.Create( "highlightBInvert" );
    /// <summary>
    /// From here on the strings mix two styles: most are camelCase like "roughnessOffset", while
    /// "anisotropy_ratio" and "emission_energy" use underscores. Check each string against the
    /// shader rather than deriving it from the member name.
    /// </summary>
    public static readonly FloatPropertyName roughness                    = FloatPropertyName.Create( "roughness" );
    public static readonly FloatPropertyName roughnessOffset              = FloatPropertyName.Create( "roughnessOffset" );
    public static readonly Sampler2DPropertyName textureRoughness         = Sampler2DPropertyName.Create( "texture_roughness" );
    public static readonly FloatPropertyName metallic                     = FloatPropertyName.Create( "metallic" );
    public static readonly FloatPropertyName metallicOffset               = FloatPropertyName.Create( "metallicOffset" );
    public static readonly Sampler2DPropertyName textureMetallic          = Sampler2DPropertyName.Create( "texture_metallic" );
    public static readonly FloatPropertyName specular                     = FloatPropertyName.Create( "specular" );
    public static readonly FloatPropertyName specularOpacityAmount        = FloatPropertyName.Create( "specularOpacityAmount" );
    public static readonly FloatPropertyName specularOpacityGamma         = FloatPropertyName.Create( "specularOpacityGamma" );
    public static readonly FloatPropertyName anisotropyRatio              = FloatPropertyName.Create( "anisotropy_ratio" );
    public static readonly Sampler2DPropertyName textureEmission          = Sampler2DPropertyName.Create( "texture_emission" );
    public static readonly ColorPropertyName emission                     = ColorPropertyName.Create( "emission" );
    public static readonly FloatPropertyName emissionEnergy               = FloatPropertyName.Create( "emission_energy" );
    public static readonly ColorPropertyName backlight                    = ColorPropertyName.Create( "backlight" );
    public static readonly FloatPropertyName albedoToBacklightAmount      = FloatPropertyName.Create( "albedoToBacklightAmount" );
    public static readonly Sampler2DPropertyName textureBacklight         = Sampler2DPropertyName.Create( "texture_backlight" );
    /// <summary>
    /// subsurfaceScatteringStrength maps to "subsurface_scattering_strength", and aoLightAffect
    /// just below maps to "ao_light_affect"; both use the underscore style.
    /// </summary>
    public static readonly FloatPropertyName subsurfaceScatteringStrength = FloatPropertyName.Create( "subsurface_scattering_strength" );
    public static readonly Sampler2DPropertyName textureAmbientOcclusion  = Sampler2DPropertyName.Create( "texture_ambient_occlusion" );
    public static readonly FloatPropertyName aoLightAffect                = FloatPropertyName.Create( "ao_light_affect" );
    public static readonly FloatPropertyName ambientOcclusion             = FloatPropertyName.Create( "ambientOcclusion" );
    public static readonly FloatPropertyName aoGamma                      = FloatPropertyName.Create( "aoGamma" );
    public static readonly FloatPropertyName rootOcclusionAmount          = FloatPropertyName.Create( "rootOcclusionAmount" );
    public static readonly FloatPropertyName rootOcclusionRange           = FloatPropertyName.Create( "rootOcclusionRange" );
    public static readonly FloatPropertyName endOcclusionAmount           = FloatPropertyName.Create( "endOcclusionAmount" );
    public static readonly FloatPropertyName endOcclusionRange            = FloatPropertyName.Create( "endOcclusionRange" );
    /// <summary>
    /// rootBasedOcclusion is the last name. Declaration order only sets the order of
    /// initialization, since no field here reads another.
    /// </summary>
    public static readonly FloatPropertyName rootBasedOcclusion           = FloatPropertyName.Create( "rootBasedOcclusion" );
  }
}
