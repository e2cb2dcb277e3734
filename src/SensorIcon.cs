using Godot;

namespace Welnevio;

/// <summary>
/// Stands for all icons of a sensor; InputIconsLibrary.ResolveIcons replaces it with them.
/// </summary>
[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class SensorIcon:InputIcon
{
    [Export] public Sensor sensor;

    public override LocalizedString GetDefaultLocale()
    {
        return sensor != null && sensor.name != null ? sensor.name : base.GetDefaultLocale();
    }

    public override bool Equals( object obj )
    {
        return obj is SensorIcon other && other.sensor == sensor;
    }

    public override int GetHashCode()
    {
        return System.HashCode.Combine( typeof( SensorIcon ), sensor );
    }
}
