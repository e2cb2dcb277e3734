/*
 * Turns a quality level into cell-size and visibility-range multipliers, using per-object settings
 * before shared ones. When neither array has entries, it returns the unscaled value. With one
 * entry, that entry's multiplier is used directly. With more, two entries are picked by their
 * qualityLevel, and the quality is remapped from their levels onto their multipliers.
 */
using Godot;
using System.Numerics;
using Vector3 = Godot.Vector3;

namespace Welnevio;

[Tool, GlobalClass,Icon("res://addons/welnevio_action_library/Icons/Scatterer.svg")]
public partial class FoliageQualitySettings:Resource
{
  /// <summary>
  /// Shared key selector that the index lookups use to compare entries by qualityLevel.
  /// </summary>
  static System.Func<FoliageQualitySettings, float> getQualityyLevel = (fqs) => fqs.qualityLevel;

  [Export(PropertyHint.Range, "0,200")]
  public float qualityLevel = 100.0f;

  [Export]
  public float cellSizeMultiply = 1.0f;

  [Export]
  public float visibilityRangeMultiply = 1.0f;

  public static float GetCellSize( float quality, FoliageQualitySettings[] all, FoliageQualitySettings[] own, float ownValue )
  {
    // A non-empty own array wins outright; all is consulted only when own is null or empty.
    if( own != null && own.Length > 0 )
    {
      return ComputeCellSize( quality, own, ownValue );
    }

    if( all != null && all.Length > 0 )
    {
      return ComputeCellSize( quality, all, ownValue );
    }

    return ownValue;
  }

  public static float GetVisibilityRange( float quality, FoliageQualitySettings[] all, FoliageQualitySettings[] own, float ownValue )
  {
    if( own != null && own.Length > 0 )
    {
      return ComputeVisibilityRange( quality, own, ownValue );
    }

    if( all != null && all.Length > 0 )
    {
      return ComputeVisibilityRange( quality, all, ownValue );
    }

    return ownValue;
  }

  protected static float ComputeCellSize( float quality, FoliageQualitySettings[] settings, float value )
  {
    // Example: one entry with cellSizeMultiply 0.5 and a value of 10 returns 5, whatever the
    // quality.
    if( settings.Length == 1 )
    {
      return settings[ 0 ].cellSizeMultiply * value;
    }

    
    var close = settings.ClosestIndex( quality, getQualityyLevel );
    var second = settings.SecondClosestIndex( close, quality, getQualityyLevel );

    var a = settings[ close ];
    var b = settings[ second ];

    // RemapClamped takes the two entries' levels as the input range and their multipliers as the
    // output range, and its result scales value.
    return value * quality.RemapClamped( a.qualityLevel, b.qualityLevel, a.cellSizeMultiply, b.cellSizeMultiply );
  }

  protected static float ComputeVisibilityRange( float quality, FoliageQualitySettings[] settings, float value )
  {
    if( settings.Length == 1 )
    {
      return settings[ 0 ].visibilityRangeMultiply * value;
    }

    
    var close = settings.ClosestIndex( quality, getQualityyLevel );
    var second = settings.SecondClosestIndex( close, quality, getQualityyLevel );

    var a = settings[ close ];
    var b = settings[ second ];

    return value * quality.RemapClamped( a.qualityLevel, b.qualityLevel, a.visibilityRangeMultiply, b.visibilityRangeMultiply  );
  }
}
