using Godot;

namespace Welnevio;

/// <summary>
/// An input device as the SensorManager tracks it: it knows which sensors and prompt icons belong
/// to it.
/// </summary>
[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
public abstract partial class SensorDevice:Resource
{
    public abstract LocalizedString GetDeviceName();

    public abstract bool ContainsSensor( Sensor sensor );

    public abstract bool ContainsIcon( InputIcon icon );
}
