/*
 * Reports the trigger sensor's value only while the hold sensor is active, or inactive when
 * negated, and reports zero otherwise. Its input icons are the explicit list, followed by the hold
 * sensor's icons and then the trigger sensor's icons when sensor icons are enabled.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
public partial class HoldSensor
:
Sensor
{
    [Export] public Sensor holdButton;
    [Export] public bool negateHoldButton;
    [Export] public Sensor triggerButton;

    protected override void UpdateValue()
    {
        // If either sensor is unassigned, the output is zero rather than an error.
        if(holdButton == null || triggerButton == null)
        {
            SetFloatValue( 0.0f );
            return;
        }
        // This reads the hold sensor's current active state, so the result depends on that sensor
        // having been updated first.
        var isHoldActive = holdButton.isActive;
        if( negateHoldButton )
        {
            isHoldActive = !isHoldActive;
        }

        if( !isHoldActive )
        {
            SetFloatValue( 0 );
            return;
        }

        SetFloatValue( triggerButton.value );
    }

    [Export] public InputIcon[] inputIcons = [];
    [Export] public bool useInputIconsFromSensors = true;

    public override string ToString()
    {
        return RJLog.GetInfo( this, holdButton, triggerButton );
    }

    public override List<InputIcon> GetInputIcons()
    {
        // The explicit icons always come first, and the sensor icons are appended after them in
        // hold-then-trigger order.
        var icons = Lists.From<InputIcon>( inputIcons );
        if( useInputIconsFromSensors )
        {
            if( holdButton != null)
            {
                icons.AddRange( holdButton.GetInputIcons() );
            }
            if( triggerButton != null)
            {
                icons.AddRange( triggerButton.GetInputIcons() );
            }
        }

        return icons;
    }
}
