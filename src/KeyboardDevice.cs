/*
 * Represents the keyboard as a sensor device with a fixed name, and claims key sensors and key
 * icons.
 */
using System.Collections.Concurrent;
using Godot;


namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
public partial class KeyboardDevice:SensorDevice{

    public override LocalizedString GetDeviceName(){ return LocaleText.Create( "Keyboard" ); }

    public override bool ContainsSensor( Sensor sensor ){
         return ReflectionHelper.IsTypeOneOf( sensor, typeof( KeySensor ) );
    }

    public override bool ContainsIcon( InputIcon icon ){
        
        // A two-icon combination returns false even if both members are key icons; a single
        // wrapped icon is checked recursively.
        if( icon is CombinedIcon combined ){
            return combined.icons.Length == 1 && ContainsIcon( combined.icons[ 0 ] );
        }

        return ReflectionHelper.IsTypeOneOf( icon, typeof( KeyIcon ) );
    }
}
