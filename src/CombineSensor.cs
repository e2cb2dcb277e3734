/*
 * Combines several sensors into one: its value is the largest of their values, and its input icons
 * are its own list followed by the sensors' icons, optionally limited to a visible count.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    [Icon( "res://addons/welnevio_action_library/Icons/SensorGroup.svg" )]
    public partial class CombineSensor:Sensor
    {
        [Export]
        public Sensor[] sensors = new Sensor[ 0 ];

        [ExportGroup("UI") ]
        [Export]
        public bool showOnlyVisibleIcons;

        [Export]
        public int numVisible;

        [Export]
        public InputIcon[] inputIcons = new InputIcon[ 0 ];

        [Export]
        public bool useInputIconsFromSensors = true;
        
        protected override void UpdateValue()
        {
            // Starting at 0 means an empty sensors array or all-negative values give 0; for
            // example, values 0.3 and 0.8 give 0.8.
            float maximum = 0;

            for( int i = 0; i < sensors.Length; i++ )
            {
                maximum = Mathf.Max( maximum, sensors[ i ].value );
            }

            SetFloatValue( maximum );
        }

        public override string ToString()
		{
			return RJLog.GetInfo( 
				this,
				sensors
			);
		}

        public override List<InputIcon> GetInputIcons()
        {
            var adjustedIcons = Lists.From( inputIcons );

            if( useInputIconsFromSensors )
            {
                // With showOnlyVisibleIcons, numVisible 2 and three sensors, only the first two
                // sensors add icons; a negative numVisible adds none.
                var numIcons = showOnlyVisibleIcons? Mathf.Min( numVisible, sensors.Length ) : sensors.Length;

                for( int i = 0; i < numIcons; i++ )
                {                    
                    adjustedIcons.AddRange( sensors[ i ].GetInputIcons() );
                }
            }
            
            return adjustedIcons;
        }
    }
}
