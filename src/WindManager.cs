/*
 * Each frame, this copies the wind settings from a WindManagerData resource into global shader
 * properties held by the RenderingManager singleton, then reports any changes. It moves two scroll
 * positions, close and far, against the normalized wind direction, and writes the direction and
 * the speed in km/h directly. It caches the speed and direction from the last frame, so each
 * specific action fires only on a frame where its value changed, followed by one onWindChange.
 */
using Godot;
using Godot.NativeInterop;
using static Godot.Node;

namespace Welnevio;

[Tool,GlobalClass,Icon("res://addons/welnevio_action_library/Icons/WindManager.svg")]
public partial class WindManager : Node
{
  [Export]
  public WindManagerData data;

  [Export]
  public Action onWindChange;

  [Export]
  public Action onWindDirectionChange;

  [Export]
  public Action onWindSpeedChange;

  Vector2 _currentDirection = Vector2.Zero;

  float _currentKMH = 0.0f;

  public override void _Process( double delta )
  {
    var rm = Unique<RenderingManager>.Get();

    // Without data or a rendering manager, the whole frame is skipped, change checks included.
    if(data == null || rm == null)
    {
      return;
    }

    UpdatePosition( rm, (float) delta ,
                    data.globalWindPositionClosePropertyName,
                    data.closeMultiplier );

    UpdatePosition( rm, (float) delta ,
                    data.globalWindPositionFarPropertyName,
                    data.farMultiplier );

    UpdateDirection(rm, (float) delta );
    UpdateSpeed(rm, (float) delta );

    var triggered = false;

    // Both caches start at zero, so with the default direction of (1, 0) the direction action
    // fires on the first processed frame.
    if(_currentKMH != data.windSpeed.GetKMH() )
    {
      triggered = true;
      onWindSpeedChange?.Trigger();
      _currentKMH  = data.windSpeed.GetKMH();
    };

    if(_currentDirection != data.windDirection )
    {
      triggered = true;
      onWindDirectionChange?.Trigger();
      _currentDirection = data.windDirection ;
    };

    if( triggered == true)
    {
      onWindChange?.Trigger();
    }
  }

  private void UpdatePosition( RenderingManager rm, float delta,
                               ShaderPropertyName positionName,
                               float multiplier )
  {
    var prop = rm.data.GetGlobalPropertyByName(positionName);

    if(prop == null)
    {
      return;
    }

    // The named property must be a Vector2Property, or this cast throws.
    var positionProp = (Vector2Property) prop;

    Vector2 position = positionProp.value;

    // The position moves opposite the wind. For example, direction (3, 0) normalizes to (1, 0), so
    // the close layer shifts by minus the offset on X, and the far layer (multiplier 0.1) shifts
    // by a tenth of that.
    position += multiplier
                * -data.windSpeed.GetNormalizedWindSpeedOffset( delta,
                                                               data.minimumScrollSpeedKMH,
                                                               data.maximumScrollSpeedKMH)
               * data.windDirection.Normalized();

    positionProp.value = position;
  }


  private void UpdateDirection( RenderingManager rm, float delta  )
  {
    var prop = rm.data.GetGlobalPropertyByName(data.globalWindDirectionPropertyName);

    if(prop == null)
    {
      return;
    }

    var directionProp = (Vector2Property) prop;

    directionProp.value = data.windDirection.Normalized();
  }

  private void UpdateSpeed( RenderingManager rm, float delta  )
  {
    var prop = rm.data.GetGlobalPropertyByName(data.globalWindSpeeedPropertyName);

    if(prop == null)
    {
      return;
    }

    var speedProp = (FloatProperty) prop;

    speedProp.value = data.windSpeed.GetKMH();
  }
}
