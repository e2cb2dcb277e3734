/*
 * Turns mouse motion into a float sensor value for one direction. _Input adds up each motion
 * event's screen-space movement along the chosen direction. UpdateValue hands that sum to
 * SetFloatValue and clears it, so the value is the movement gathered since the previous update.
 */
using Godot;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	[Icon("res://addons/welnevio_action_library/Icons/MouseSensor.svg")]
	public partial class MouseMotionDelta : Sensor, iOnInputSensor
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

		[Export]
		public float speedMultiply = 1;

		/// <summary>
		/// Running sum of scaled motion since the last UpdateValue.
		/// </summary>
		private float _lastInput;

	    public override string ToString()
	    {
	    	return RJLog.GetInfo( this, motionType, speedMultiply );
	    }

		protected override void UpdateValue()
		{
			SetFloatValue( _lastInput );
			_lastInput = 0;
		}

		 public void _Input( InputEvent ev )
        {
            if ( ev is not InputEventMouseMotion motionEvent )
            {
				return;
			}
                 
            Vector2 relativeMotion = motionEvent.ScreenRelative;
            
			// Only movement toward the chosen side counts: ScreenRelative (-5, 3) with Left and
			// speedMultiply 2 adds 10, while Right adds 0. Up reads positive Y and Down reads
			// negative Y.
			float value = 0;
			if ( MouseMotionType.Left == motionType )
			{
				value = Mathf.Max( 0, -relativeMotion.X  );
			}
			else if (MouseMotionType.Right == motionType )
			{
				value = Mathf.Max( 0, relativeMotion.X );
			}
			else if ( MouseMotionType.Up == motionType )
			{
				value = Mathf.Max( 0, relativeMotion.Y );
			}
			if ( MouseMotionType.Down == motionType )
			{
				value = Mathf.Max( 0, -relativeMotion.Y );
			}
			_lastInput += value * speedMultiply;
				
            UpdateSensorUsage();
            
        }
	}
}
