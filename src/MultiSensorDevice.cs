using Godot;
using System.Collections.Generic;

namespace Welnevio;

/// <summary>
/// Several devices tracked as one, such as mouse and keyboard: a sensor or icon belongs to it when
/// it belongs to any of its devices.
/// </summary>
[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
public partial class MultiSensorDevice:SensorDevice
{
    [Export] public SensorDevice[] devices = new SensorDevice[]{};

    public override LocalizedString GetDeviceName()
    {
        var names = new List<string>();

        foreach ( var device in devices )
        {
            if ( device != null )
            {
                names.Add( LocalizedString.Get( device.GetDeviceName() ) );
            }
        }

        return LocaleText.Create( string.Join( " & ", names ) );
    }

    public override bool ContainsSensor( Sensor sensor )
    {
        return Arrays.HasNonNull( devices, ( SensorDevice d ) => d.ContainsSensor( sensor ) );
    }

    public override bool ContainsIcon( InputIcon icon )
    {
        return Arrays.HasNonNull( devices, ( SensorDevice d ) => d.ContainsIcon( icon ) );
    }
}
