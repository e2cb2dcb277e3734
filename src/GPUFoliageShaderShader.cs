/*
 * Holds the foliage particle shader as a CachedResource and one typed name object per shader
 * uniform, each created from the uniform's exact name, so a renamed uniform must change here as
 * well. FoliageRenderLayer writes the values under these names: ApplySettings sets the grid, fade,
 * variance and map values when settings are applied, and Update sets the camera values every
 * frame. GetInstancePosition then reads the same values back to repeat the placement on the CPU
 * for colliders.
 */
using Godot;

namespace Welnevio;

/// <summary>
/// Uniform names for GPUFoliageShaderMaterial, the particle process material that places foliage.
/// </summary>
public class GPUFoliageShaderShader
{
  public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Procedural/Foliage/GPUFoliageShader.gdshader" );
  /// <summary>
  /// Written every frame from the camera's global position; yaw gets the camera's global Y
  /// rotation.
  /// </summary>
  public static readonly Vector3PropertyName cameraPosition             = Vector3PropertyName.Create( "cameraPosition" );
  public static readonly FloatPropertyName yaw                          = FloatPropertyName.Create( "yaw" );
  /// <summary>
  /// The quality-scaled cell size. Width and height both get the same cell count: range 50 with
  /// cell size 2 gives ceil(100 / 2) = 50, so 2500 particles. The collider code shifts cells by
  /// half a cell on any axis whose count is odd.
  /// </summary>
  public static readonly FloatPropertyName cellSize                     = FloatPropertyName.Create( "cellSize" );
  public static readonly IntPropertyName width                          = IntPropertyName.Create( "width" );
  public static readonly IntPropertyName height                         = IntPropertyName.Create( "height" );
  /// <summary>
  /// All four variance samplers get the renderer's one noise texture. Their UV scales are the
  /// variance scale times 1 / (cellSize × noise width). With cell size 2 and a 256-wide noise,
  /// scale 1 moves one cell (2 units) by 2/512 = 1/256, which is one texel.
  /// </summary>
  public static readonly Sampler2DPropertyName positionVariance         = Sampler2DPropertyName.Create( "positionVariance" );
  /// <summary>
  /// Absolute offset plus cell-relative offset times cellSize. On the CPU the noise RGB is mapped
  /// from 0..1 to -1..1 and multiplied by this value.
  /// </summary>
  public static readonly Vector3PropertyName maxPositionOffset          = Vector3PropertyName.Create( "maxPositionOffset" );
  public static readonly Vector3PropertyName positionOffset             = Vector3PropertyName.Create( "positionOffset" );
  public static readonly Vector2PropertyName positionUvScale            = Vector2PropertyName.Create( "positionUvScale" );
  public static readonly Vector2PropertyName positionUvOffset           = Vector2PropertyName.Create( "positionUvOffset" );
  public static readonly FloatPropertyName heightOffset                 = FloatPropertyName.Create( "heightOffset" );
  /// <summary>
  /// Sampled clamped at the map UV. Its red channel lerps from minHeight to maxHeight, so red 0.25
  /// with 0..100 adds 25 to the height.
  /// </summary>
  public static readonly Sampler2DPropertyName heightMap                = Sampler2DPropertyName.Create( "heightMap" );
  public static readonly FloatPropertyName minHeight                    = FloatPropertyName.Create( "minHeight" );
  public static readonly FloatPropertyName maxHeight                    = FloatPropertyName.Create( "maxHeight" );
  public static readonly Sampler2DPropertyName rotationVariance         = Sampler2DPropertyName.Create( "rotationVariance" );
  /// <summary>
  /// Set from the data's turns times 360, so a minimum of 0.25 arrives as 90.
  /// </summary>
  public static readonly Vector3PropertyName minRotation                = Vector3PropertyName.Create( "minRotation" );
  public static readonly Vector3PropertyName maxRotation                = Vector3PropertyName.Create( "maxRotation" );
  public static readonly Vector2PropertyName rotationUvScale            = Vector2PropertyName.Create( "rotationUvScale" );
  public static readonly Vector2PropertyName rotationUvOffset           = Vector2PropertyName.Create( "rotationUvOffset" );
  public static readonly Sampler2DPropertyName scaleVariance            = Sampler2DPropertyName.Create( "scaleVariance" );
  public static readonly FloatPropertyName scaleVarianceContrastScale   = FloatPropertyName.Create( "scaleVarianceContrastScale" );
  public static readonly FloatPropertyName scaleVarianceContrastCenter  = FloatPropertyName.Create( "scaleVarianceContrastCenter" );
  public static readonly Vector3PropertyName minScale                   = Vector3PropertyName.Create( "minScale" );
  public static readonly Vector3PropertyName maxScale                   = Vector3PropertyName.Create( "maxScale" );
  public static readonly FloatPropertyName uniScaleMin                  = FloatPropertyName.Create( "uniScaleMin" );
  public static readonly FloatPropertyName uniScaleMax                  = FloatPropertyName.Create( "uniScaleMax" );
  public static readonly Vector2PropertyName uniScaleUvOffset           = Vector2PropertyName.Create( "uniScaleUvOffset" );
  public static readonly Vector2PropertyName scaleUvScale               = Vector2PropertyName.Create( "scaleUvScale" );
  public static readonly Vector2PropertyName scaleUvOffset              = Vector2PropertyName.Create( "scaleUvOffset" );
  /// <summary>
  /// On the CPU an instance is dropped when pow(clamp(noise × amount, 0, 1), power) is below the
  /// threshold. Noise 0.6, amount 1.5 and power 2 give 0.81, which passes a threshold of 0.5.
  /// </summary>
  public static readonly FloatPropertyName occupancyAmount              = FloatPropertyName.Create( "occupancyAmount" );
  public static readonly FloatPropertyName occupancyPower               = FloatPropertyName.Create( "occupancyPower" );
  public static readonly FloatPropertyName occupancyTreshold            = FloatPropertyName.Create( "occupancyTreshold" );
  public static readonly FloatPropertyName occupancyHideOffset          = FloatPropertyName.Create( "occupancyHideOffset" );
  public static readonly FloatPropertyName occupancyHideScale           = FloatPropertyName.Create( "occupancyHideScale" );
  /// <summary>
  /// Sampled with repeat at the offset world XZ, not at the cell centre. Without a texture the CPU
  /// reads white, so the instance stays.
  /// </summary>
  public static readonly Sampler2DPropertyName occupancyVariance        = Sampler2DPropertyName.Create( "occupancyVariance" );
  public static readonly Vector2PropertyName occupancyUvScale           = Vector2PropertyName.Create( "occupancyUvScale" );
  public static readonly Vector2PropertyName occupancyUvOffset          = Vector2PropertyName.Create( "occupancyUvOffset" );
  /// <summary>
  /// hideStart is the range minus the fade, where the fade is the relative fade × cellSize plus the
  /// absolute fade. Range 50, cell size 2, relative 3 and absolute 4 give a fade of 10, so the fade
  /// runs from 40 to hideMax 50.
  /// </summary>
  public static readonly FloatPropertyName hideStart                    = FloatPropertyName.Create( "hideStart" );
  public static readonly FloatPropertyName hideMax                      = FloatPropertyName.Create( "hideMax" );
  public static readonly FloatPropertyName hideOffset                   = FloatPropertyName.Create( "hideOffset" );
  /// <summary>
  /// The collider check reads these two with Get(). It drops a cell when the coverage map's red
  /// channel plus the offset is below the threshold; without a coverage map, red reads as 1.
  /// </summary>
  public static readonly FloatPropertyName discardTreshold              = FloatPropertyName.Create( "discardTreshold" );
  public static readonly FloatPropertyName discardOffset                = FloatPropertyName.Create( "discardOffset" );
  public static readonly Sampler2DPropertyName coverageMap              = Sampler2DPropertyName.Create( "coverageMap" );
  public static readonly Sampler2DPropertyName colorMap                 = Sampler2DPropertyName.Create( "colorMap" );
  /// <summary>
  /// Map UV is (xz − mapCenter) / mapSize + 0.5, with each size component kept at least 0.001 on
  /// the CPU. A centre of 0,0 with size 200,200 puts xz (50, −100) at UV (0.75, 0).
  /// </summary>
  public static readonly Vector2PropertyName mapSize                    = Vector2PropertyName.Create( "mapSize" );
  public static readonly Vector2PropertyName mapCenter                  = Vector2PropertyName.Create( "mapCenter" );
}
