/*
 * Turns joypad motion events for one axis into a sensor value of zero or more. _Input ignores
 * other event types and other axes. It stores the directional magnitude in _lastInput and reports
 * the sending device through UpdateSensorUsage, and UpdateValue later publishes that stored value.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    [Icon( "res://addons/welnevio_action_library/Icons/AxisSensor.svg" )]
    public partial class GamePadAxisSensor : Sensor, iOnInputSensor 
    {
        [Export]
        public JoyAxis axis;
       
        [Export]
        public GamePadAxisType type;

        float _lastInput = 0;

        public override bool isMultiDevice => true;

        public override string ToString()
        {
            return RJLog.GetInfo( this, axis, type );
        }


        protected override void UpdateValue()
        {
            SetFloatValue( _lastInput );

        }

       public  void _Input( InputEvent ev )
        {
             
            if( ! (ev is InputEventJoypadMotion jmEvent) )
            {
                return;
            }

            if( jmEvent.Axis != axis )
            {
                return;
            }

            // The sign is flipped for Negative so the chosen direction reads positive, then the
            // result is clamped at zero; e.g. AxisValue -0.6 gives 0.6 with Negative and 0 with
            // any other type.
            _lastInput = Mathf.Max( (type == GamePadAxisType.Negative ? -1 : 1) * jmEvent.AxisValue, 0 );

            UpdateSensorUsage( jmEvent.Device );
            

        }

        public override List<InputIcon> GetInputIcons()
        {

            var gaIcon = new GamePadAxisIcon();
            gaIcon.axis = axis;
            gaIcon.type = type;

            return new List<InputIcon>(){ gaIcon };
           
        }

    }

}
