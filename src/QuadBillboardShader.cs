/*
 * Static, read-only table of the uniform names of the quad billboard shader, plus the shader
 * resource itself held in a CachedResource. Each name is wrapped in a property-name type that
 * matches the uniform's value type (float, color, vector, integer vector or sampler), so the value
 * type is fixed alongside the name. As static readonly fields they are created once, when the
 * class is first used, and shared by every user.
 */
using Godot;

namespace Welnevio;

/// <summary>
/// Uniform names for QuadBillboardMaterial.
/// </summary>
public class QuadBillboardShader
{
  /// <summary>
  /// The shader is referenced by its resource path, so moving or renaming the .gdshader file breaks
  /// this reference even though the uniform fields below would still compile.
  /// </summary>
  public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Procedural/Foliage/QuadBillboard.gdshader" );
  /// <summary>
  /// Each string must match the uniform's name in the shader exactly, case included. The list mixes
  /// camelCase and snake_case, so copy the names as written rather than normalising them.
  /// </summary>
  public static readonly FloatPropertyName size                         = FloatPropertyName.Create( "size" );
  public static readonly FloatPropertyName randomPosition               = FloatPropertyName.Create( "randomPosition" );
  public static readonly ColorPropertyName albedo                       = ColorPropertyName.Create( "albedo" );
  public static readonly FloatPropertyName rotation                     = FloatPropertyName.Create( "rotation" );
  public static readonly FloatPropertyName rotationNoiseAmount          = FloatPropertyName.Create( "rotationNoiseAmount" );
  public static readonly FloatPropertyName rotationNoiseScale           = FloatPropertyName.Create( "rotationNoiseScale" );
  public static readonly FloatPropertyName normalBlendAmount            = FloatPropertyName.Create( "normalBlendAmount" );
  public static readonly Vector3PropertyName normalBlendDirection       = Vector3PropertyName.Create( "normalBlendDirection" );
  public static readonly FloatPropertyName roughness                    = FloatPropertyName.Create( "roughness" );
  public static readonly FloatPropertyName metalness                    = FloatPropertyName.Create( "metalness" );
  public static readonly FloatPropertyName specular                     = FloatPropertyName.Create( "specular" );
  public static readonly FloatPropertyName alphaScissorThreshold        = FloatPropertyName.Create( "alpha_scissor_threshold" );
  public static readonly FloatPropertyName alphaAntialiasingEdge        = FloatPropertyName.Create( "alpha_antialiasing_edge" );
  /// <summary>
  /// This is a Vector2I rather than a Vector2 because the uniform holds an integer vector; the
  /// wrapper type has to stay in step with the shader's declaration.
  /// </summary>
  public static readonly Vector2IPropertyName albedoTextureSize         = Vector2IPropertyName.Create( "albedo_texture_size" );
  /// <summary>
  /// The channel setting is a Vector4 uniform, not an integer index, so its wrapper takes four
  /// components.
  /// </summary>
  public static readonly Vector4PropertyName aoTextureChannel           = Vector4PropertyName.Create( "ao_texture_channel" );
  public static readonly FloatPropertyName aoLightAffect                = FloatPropertyName.Create( "ao_light_affect" );
  public static readonly FloatPropertyName yMapStart                    = FloatPropertyName.Create( "yMapStart" );
  public static readonly FloatPropertyName yMapEnd                      = FloatPropertyName.Create( "yMapEnd" );
  public static readonly FloatPropertyName yMapNoiseAmount              = FloatPropertyName.Create( "yMapNoiseAmount" );
  public static readonly FloatPropertyName yMapNoiseScale               = FloatPropertyName.Create( "yMapNoiseScale" );
  public static readonly FloatPropertyName discardNoiseScale            = FloatPropertyName.Create( "discardNoiseScale" );
  public static readonly FloatPropertyName discardThreshold             = FloatPropertyName.Create( "discardThreshold" );
  public static readonly FloatPropertyName fresnelNormalSource          = FloatPropertyName.Create( "fresnelNormalSource" );
  public static readonly ColorPropertyName fresnelColor                 = ColorPropertyName.Create( "fresnelColor" );
  public static readonly FloatPropertyName fresnelSharpness             = FloatPropertyName.Create( "fresnelSharpness" );
  public static readonly FloatPropertyName fresnelScale                 = FloatPropertyName.Create( "fresnelScale" );
  public static readonly FloatPropertyName windAmount                   = FloatPropertyName.Create( "windAmount" );
  public static readonly Vector2PropertyName windSpeed                  = Vector2PropertyName.Create( "windSpeed" );
  public static readonly FloatPropertyName windNoiseScale               = FloatPropertyName.Create( "windNoiseScale" );
  public static readonly FloatPropertyName windStart                    = FloatPropertyName.Create( "windStart" );
  public static readonly FloatPropertyName windEnd                      = FloatPropertyName.Create( "windEnd" );
  /// <summary>
  /// The last four names are sampler uniforms, wrapped in Sampler2DPropertyName, so they take
  /// textures rather than scalar or vector values.
  /// </summary>
  public static readonly Sampler2DPropertyName textureAlbedo            = Sampler2DPropertyName.Create( "texture_albedo" );
  public static readonly Sampler2DPropertyName textureNormals           = Sampler2DPropertyName.Create( "texture_normals" );
  public static readonly Sampler2DPropertyName textureAmbientOcclusion  = Sampler2DPropertyName.Create( "texture_ambient_occlusion" );
  public static readonly Sampler2DPropertyName textureYMapGradient      = Sampler2DPropertyName.Create( "texture_y_map_gradient" );
}
