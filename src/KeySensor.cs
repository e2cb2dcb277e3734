/*
 * Senses one key. _Input stores 1 on a press and 0 on a release of that key, and UpdateValue
 * passes the stored value on as the sensor's float.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/Sensor.svg" )]
public partial class KeySensor : Sensor, iOnInputSensor
{
    [Export]
    public Key key;

    float _lastInput = 0;

    public static bool IsModifierKey( Key key )
    {
        return key == Key.Shift || key == Key.Ctrl || key == Key.Alt || key == Key.Meta;
    }

    protected override void UpdateValue()
    {
        SetFloatValue( _lastInput );
    }

    public override string ToString()
    {
        return RJLog.GetInfo( this, key );
    }

    public void _Input( InputEvent ev )
    {
        // Echo repeats from a held key are skipped, so only real presses and releases change the
        // value.
        if ( ! ( ev is InputEventKey keyEvent ) || keyEvent.IsEcho() )
        {
            return;
        }

        if ( keyEvent.Keycode != key )
        {
            return;
        }

        _lastInput = keyEvent.IsPressed() ? 1 : 0;

        UpdateSensorUsage();
    }

    public override List<InputIcon> GetInputIcons()
    {
        // The location stays unspecified, so the icon names the key without a side.
        var keyIcon = new KeyIcon();
        keyIcon.key = key;

        return new List<InputIcon>(){ keyIcon };
    }
}
