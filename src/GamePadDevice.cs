/*
 * Represents a gamepad as a sensor device, named by the exported deviceName, and claims gamepad
 * axis and button sensors and icons.
 */
using System.Collections.Concurrent;
using Godot;


namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
public partial class GamePadDevice:SensorDevice{

    [Export] public int deviceIndex;
    [Export] public string deviceName;
    [Export] public GamePadDeviceType deviceType;

    public override LocalizedString GetDeviceName(){ return LocaleText.Create( deviceName ); }

    public override bool ContainsSensor( Sensor sensor ){
         return ReflectionHelper.IsTypeOneOf( sensor, typeof( GamePadAxisSensor ), typeof( GamePadButtonSensor ) );
    }

    public override bool ContainsIcon( InputIcon icon ){
        
        // A combined icon matches only when it holds exactly one member that itself matches,
        // checked recursively; an empty array short-circuits before indexing.
        if( icon is CombinedIcon combined ){
            return combined.icons.Length == 1 && ContainsIcon( combined.icons[ 0 ] );
        }

        return ReflectionHelper.IsTypeOneOf( icon, typeof( GamePadAxisIcon ), typeof( GamePadButtonIcon ) );
    }
}
