/*
 * Turns joypad events for one button into a sensor value of 0 or 1. _Input ignores other event
 * types and other buttons. It stores the pressed state in _lastInput and reports the sending
 * device through UpdateSensorUsage, and UpdateValue then publishes the last stored state.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    [Icon( "res://addons/welnevio_action_library/Icons/Sensor.svg" )]
    public partial class GamePadButtonSensor : Sensor, iOnInputSensor 
    {
        [Export]
        public JoyButton button;
       
        float _lastInput = 0;

        public override bool isMultiDevice => true;

        protected override void UpdateValue()
        {
            SetFloatValue( _lastInput );

        }

        public override string ToString()
        {
            return RJLog.GetInfo( this, button );
        }

        public  void _Input( InputEvent ev )
        {
              
            if( ! (ev is InputEventJoypadButton jbEvent) )
            {
                return;
            }

            if( jbEvent.ButtonIndex != button )
            {
                return;
            }


            // A release stores 0, and the stored value persists between events because UpdateValue
            // rereads it each time.
            _lastInput = jbEvent.IsPressed() ? 1 : 0;


            UpdateSensorUsage( jbEvent.Device );
            

        }

        public override List<InputIcon> GetInputIcons()
        {

            var gaIcon = new GamePadButtonIcon();
            gaIcon.button = button;

            return new List<InputIcon>(){ gaIcon };
           
        }


    }

}
