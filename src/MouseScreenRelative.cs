/*
 * Turns the mouse's current screen position into a float sensor value for one direction. Each
 * motion event overwrites the stored value instead of adding to it. UpdateValue never clears it,
 * so the last position keeps being reported until the mouse moves again.
 */
using Godot;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	[Icon("res://addons/welnevio_action_library/Icons/MouseSensor.svg")]
	public partial class MouseScreenRelative : Sensor, iOnInputSensor
	{
		public enum MouseMotionType
		{
			Right,
			Left,
			Up,
			Down
		}

		[Export]
		public MouseMotionType motionType; 

		private float _lastInput;

		protected override void UpdateValue()
		{
			SetFloatValue( _lastInput );
		}

	    public override string ToString()
	    {
	    	return RJLog.GetInfo( this, motionType );
	    }

		 public void _Input( InputEvent ev )
        {
            if ( ev is not InputEventMouseMotion motionEvent )
            {
				return;
			}
                 
            // The viewport comes from the SensorManager instance, so its visible size sets the
            // scale for the position.
            var viewport     = Unique<SensorManager>.Get().GetViewport();
			var screenSize   = viewport.GetVisibleRect().Size;	
            // Maps the position onto -1..1 per axis: (960, 270) on a 1920x1080 visible rect gives
            // (0, -0.5), so Down yields 0.5 and Up yields 0.
            var screenValue  = motionEvent.Position/ screenSize * 2.0f - Vector2.One;
            
			float value = 0;
			if ( MouseMotionType.Left == motionType )
			{
				value = Mathf.Max( 0, -screenValue.X  );
			}
			else if (MouseMotionType.Right == motionType )
			{
				value = Mathf.Max( 0, screenValue.X );
			}
			else if ( MouseMotionType.Up == motionType )
			{
				value = Mathf.Max( 0, screenValue.Y );
			}
			if ( MouseMotionType.Down == motionType )
			{
				value = Mathf.Max( 0, -screenValue.Y );
			}
			_lastInput = value;
				
            UpdateSensorUsage();
        }
	}
}
