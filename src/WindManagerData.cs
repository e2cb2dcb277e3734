/*
 * Holds the wind settings and the shader property names that WindManager reads each frame. A new
 * resource blows along +X, and the far layer scrolls at a tenth of the close layer's rate.
 */
using Godot;

namespace Welnevio;

[Tool,GlobalClass,Icon("res://addons/welnevio_action_library/Icons/WindManager.svg")]
public partial class WindManagerData:Resource
{
  [Export]
  public Vector2 windDirection = new Vector2( 1, 0 );

  [Export]
  public WindSpeed windSpeed = new TextureKMHWindSpeed();

  /// <summary>
  /// This range is passed with delta when computing each frame's scroll offset.
  /// </summary>
  [Export]
  public float minimumScrollSpeedKMH = 5.0f;

  [Export]
  public float maximumScrollSpeedKMH = 100.0f;

  [Export]
  public float closeMultiplier = 1.0f;

  [Export]
  public float farMultiplier = 0.1f;


  [Export]
  public Vector2PropertyName globalWindPositionClosePropertyName;

  [Export]
  public Vector2PropertyName globalWindPositionFarPropertyName;

  [Export]
  public Vector2PropertyName globalWindDirectionPropertyName;

  [Export]
  public FloatPropertyName globalWindSpeeedPropertyName;
}
