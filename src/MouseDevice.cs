/*
 * Represents the mouse as a sensor device with a fixed name, and claims mouse button, motion delta
 * and screen-relative sensors, plus mouse icons.
 */
using System.Collections.Concurrent;
using Godot;


namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
public partial class MouseDevice:SensorDevice{

    public override LocalizedString GetDeviceName(){ return LocaleText.Create( "Mouse" ); }

    public override bool ContainsSensor( Sensor sensor ){
         return ReflectionHelper.IsTypeOneOf( sensor, typeof( MouseButtonSensor ), typeof( MouseMotionDelta ), typeof( MouseScreenRelative ) );
    }

    public override bool ContainsIcon( InputIcon icon ){
        
        // Only a combination that wraps exactly one mouse icon matches; larger or empty
        // combinations return false.
        if( icon is CombinedIcon combined ){
            return combined.icons.Length == 1 && ContainsIcon( combined.icons[ 0 ] );
        }

        return ReflectionHelper.IsTypeOneOf( icon, typeof( MouseInputIcon ) );
    }
}
