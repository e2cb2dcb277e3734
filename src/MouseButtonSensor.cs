using Godot;
using System.Collections.Generic;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/MouseSensor.svg" )]
public partial class MouseButtonSensor : Sensor, iOnInputSensor
{
    [Export]
    public MouseButton button = MouseButton.Left;

    bool _pressed = false;
    bool _pressedSinceUpdate = false;

    /// <summary>
    /// A press counts for at least one update, so wheel steps, which are pressed and released in
    /// the same frame, are not lost.
    /// </summary>
    protected override void UpdateValue()
    {
        SetBoolValue( _pressed || _pressedSinceUpdate );
        _pressedSinceUpdate = false;
    }

    public override string ToString()
    {
        return RJLog.GetInfo( this, button );
    }

    public void _Input( InputEvent ev )
    {
        if ( ! ( ev is InputEventMouseButton mbEvent ) || mbEvent.ButtonIndex != button )
        {
            return;
        }

        _pressed = mbEvent.IsPressed();

        if ( _pressed )
        {
            _pressedSinceUpdate = true;
        }

        UpdateSensorUsage();
    }

    public override List<InputIcon> GetInputIcons()
    {
        var mouseIcon = new MouseInputIcon();
        mouseIcon.button = button;

        return new List<InputIcon>(){ mouseIcon };
    }
}
