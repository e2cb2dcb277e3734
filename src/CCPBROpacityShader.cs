/*
 * Gathers the shader of CCPBROpacityMaterial and a typed name object for each of its uniforms, so
 * material code reaches a uniform through a field whose type says which kind of value it takes,
 * instead of repeating the string. All members are static and read-only, built once with the class
 * and shared by every caller. Each string has to match the uniform name declared in the shader
 * file.
 */
using Godot;

namespace Welnevio;

/// <summary>
/// Uniform names for CCPBROpacityMaterial. They follow the names of Godot's standard material shader.
/// </summary>
public class CCPBROpacityShader
{
  /// <summary>
  /// The path is fixed, so the shader file has to stay at this place in the addon for the cached
  /// shader to be found.
  /// </summary>
  public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/CCPBROpacity.gdshader" );
  public static readonly ColorPropertyName albedo                              = ColorPropertyName.Create( "albedo" );
  public static readonly Sampler2DPropertyName textureAlbedo                   = Sampler2DPropertyName.Create( "texture_albedo" );
  /// <summary>
  /// A Vector2I name, so the albedo texture size is passed in whole pixels.
  /// </summary>
  public static readonly Vector2IPropertyName albedoTextureSize                = Vector2IPropertyName.Create( "albedo_texture_size" );
  public static readonly FloatPropertyName pointSize                           = FloatPropertyName.Create( "point_size" );
  public static readonly Sampler2DPropertyName textureOpacity                  = Sampler2DPropertyName.Create( "texture_opacity" );
  /// <summary>
  /// Plain opacity factor, set through its own name apart from the opacity texture above.
  /// </summary>
  public static readonly FloatPropertyName opacity                             = FloatPropertyName.Create( "opacity" );
  public static readonly FloatPropertyName roughness                           = FloatPropertyName.Create( "roughness" );
  public static readonly Sampler2DPropertyName textureMetallic                 = Sampler2DPropertyName.Create( "texture_metallic" );
  /// <summary>
  /// A channel mask: in Godot's standard material the texture sample is dotted with this vector, so
  /// (1, 0, 0, 0) reads red and (0, 0, 0, 1) reads alpha.
  /// </summary>
  public static readonly Vector4PropertyName metallicTextureChannel            = Vector4PropertyName.Create( "metallic_texture_channel" );
  public static readonly Sampler2DPropertyName textureRoughness                = Sampler2DPropertyName.Create( "texture_roughness" );
  public static readonly FloatPropertyName specular                            = FloatPropertyName.Create( "specular" );
  public static readonly FloatPropertyName metallic                            = FloatPropertyName.Create( "metallic" );
  public static readonly Sampler2DPropertyName textureEmission                 = Sampler2DPropertyName.Create( "texture_emission" );
  public static readonly ColorPropertyName emission                            = ColorPropertyName.Create( "emission" );
  /// <summary>
  /// Float multiplier, set separately from the emission colour.
  /// </summary>
  public static readonly FloatPropertyName emissionEnergy                      = FloatPropertyName.Create( "emission_energy" );
  public static readonly Sampler2DPropertyName textureNormal                   = Sampler2DPropertyName.Create( "texture_normal" );
  public static readonly FloatPropertyName normalScale                         = FloatPropertyName.Create( "normal_scale" );
  public static readonly FloatPropertyName rim                                 = FloatPropertyName.Create( "rim" );
  public static readonly FloatPropertyName rimTint                             = FloatPropertyName.Create( "rim_tint" );
  public static readonly Sampler2DPropertyName textureRim                      = Sampler2DPropertyName.Create( "texture_rim" );
  public static readonly FloatPropertyName clearcoat                           = FloatPropertyName.Create( "clearcoat" );
  public static readonly FloatPropertyName clearcoatRoughness                  = FloatPropertyName.Create( "clearcoat_roughness" );
  public static readonly Sampler2DPropertyName textureClearcoat                = Sampler2DPropertyName.Create( "texture_clearcoat" );
  public static readonly Sampler2DPropertyName textureAmbientOcclusion         = Sampler2DPropertyName.Create( "texture_ambient_occlusion" );
  /// <summary>
  /// Same kind of channel mask as metallic_texture_channel, for the ambient occlusion texture.
  /// </summary>
  public static readonly Vector4PropertyName aoTextureChannel                  = Vector4PropertyName.Create( "ao_texture_channel" );
  public static readonly FloatPropertyName aoLightAffect                       = FloatPropertyName.Create( "ao_light_affect" );
  public static readonly FloatPropertyName subsurfaceScatteringStrength        = FloatPropertyName.Create( "subsurface_scattering_strength" );
  public static readonly Sampler2DPropertyName textureSubsurfaceScattering     = Sampler2DPropertyName.Create( "texture_subsurface_scattering" );
  public static readonly ColorPropertyName transmittanceColor                  = ColorPropertyName.Create( "transmittance_color" );
  public static readonly FloatPropertyName transmittanceDepth                  = FloatPropertyName.Create( "transmittance_depth" );
  public static readonly Sampler2DPropertyName textureSubsurfaceTransmittance  = Sampler2DPropertyName.Create( "texture_subsurface_transmittance" );
  public static readonly FloatPropertyName transmittanceBoost                  = FloatPropertyName.Create( "transmittance_boost" );
  public static readonly ColorPropertyName backlight                           = ColorPropertyName.Create( "backlight" );
  public static readonly Sampler2DPropertyName textureBacklight                = Sampler2DPropertyName.Create( "texture_backlight" );
  public static readonly Sampler2DPropertyName textureHeightmap                = Sampler2DPropertyName.Create( "texture_heightmap" );
  public static readonly FloatPropertyName heightmapScale                      = FloatPropertyName.Create( "heightmap_scale" );
  /// <summary>
  /// Layer counts are integers, hence IntPropertyName; in the standard material they bound the
  /// number of steps of deep parallax.
  /// </summary>
  public static readonly IntPropertyName heightmapMinLayers                    = IntPropertyName.Create( "heightmap_min_layers" );
  public static readonly IntPropertyName heightmapMaxLayers                    = IntPropertyName.Create( "heightmap_max_layers" );
  /// <summary>
  /// One factor per axis for the heightmap, passed as a Vector2.
  /// </summary>
  public static readonly Vector2PropertyName heightmapFlip                     = Vector2PropertyName.Create( "heightmap_flip" );
  /// <summary>
  /// UV scale and offset are Vector3 names as in the standard material, where the third component
  /// serves triplanar mapping; plain UV mapping reads only X and Y.
  /// </summary>
  public static readonly Vector3PropertyName uv1Scale                          = Vector3PropertyName.Create( "uv1_scale" );
  public static readonly Vector3PropertyName uv1Offset                         = Vector3PropertyName.Create( "uv1_offset" );
  /// <summary>
  /// The same scale and offset pair for the second UV set.
  /// </summary>
  public static readonly Vector3PropertyName uv2Scale                          = Vector3PropertyName.Create( "uv2_scale" );
  public static readonly Vector3PropertyName uv2Offset                         = Vector3PropertyName.Create( "uv2_offset" );
}
