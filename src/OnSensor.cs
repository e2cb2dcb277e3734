/*
 * Watches one sensor every frame and fires actions for its press, hold, release and quick double
 * press. Nothing fires while the sensor is consumed (if onlyWhenNotConsumed is set) or while a set
 * condition fails. Presses closer together than doubleDuration count as a double, and doubleMode
 * decides whether onStart still fires then. When consumeEvent is on, each action that is set
 * consumes the sensor after firing.
 */
using Godot;
using System;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	[Icon("res://addons/welnevio_action_library/Icons/OnEvent.svg")]
	public partial class OnSensor : Node
	{

		public enum DoubleMode
		{
			Auto,
			Trigger_OnStart_And_OnDouble,
			Trigger_OnDouble_Only
		}

		[Export]
		public Sensor sensor;

		[Export]
		public Action onStart;
		[Export]
		public Action onActive;
		[Export]
		public Action onEnd;
		[Export]
		public Action onDouble;


		[Export]
		public DoubleMode doubleMode;
		[Export]
		public float doubleDuration = 0.3f;

		[Export]
		public bool onlyWhenNotConsumed = true;

		[Export]
		public bool consumeEvent = true;


		[ExportGroup("Condition")]
		[Export]
		public Condition condition;

		[Export]
		public SceneCondition sceneCondition;
		

		private float _lastDownTime;
		private float _lastUpTime;

		public override void _Process(double delta)
		{         
			if ( sensor == null )
			{
				return;
			}

			if ( onlyWhenNotConsumed && sensor.consumed )
			{
				this.LogInfo( "Sensor Consumed" );
				return;
			}
			if ( condition != null && !condition.Evaluate() )
			{
				return;
			}
			if ( sceneCondition != null && !sceneCondition.Evaluate() )
			{
				return;
			}


			// Seconds since engine start, on the same scale as _lastDownTime.
			var time = Time.GetTicksMsec()/1000.0f;

			if ( sensor.isDown )
			{

				 var diff = time - _lastDownTime;
				 _lastDownTime = time;

				 // Presses at 1.0 s and 1.2 s give a diff of 0.2, which is under the default 0.3,
				 // so onDouble fires. In Auto mode onStart is skipped only if onDouble is set.
				 var hasDouble = diff < doubleDuration;

				 var triggerStart = true;
				 var consumeStart = false;
				 if ( hasDouble )
				 {
				 	consumeStart = true;
				 	if ( DoubleMode.Trigger_OnDouble_Only == doubleMode 
				 		|| (DoubleMode.Auto == doubleMode && onDouble != null)
				 	)
				 	{
					 	triggerStart = false;	
				 	}

				 }

				 if ( triggerStart )
				 {
				 	Action.Trigger( onStart );
				 	if ( consumeEvent && onStart != null )
				 	{
					 	sensor.Consume();
				 	}
				}

				if ( consumeStart )
				{
				 	Action.Trigger( onDouble );
				 	if ( consumeEvent && onDouble != null )
				 	{
					 	sensor.Consume();
				 	}
				}

			}

			if ( sensor.isHold )
			{
				Action.Trigger( onActive );
				if ( consumeEvent && onActive != null )
				{
					sensor.Consume();
					// Returning here skips the release check for this frame.
					return;
				}
			}

			if ( sensor.isUp )
			{
				_lastUpTime = time;
				Action.Trigger( onEnd );
				if ( consumeEvent && onEnd != null )
				{
					sensor.Consume();
					return;
				}
			}

		}
	}
}
