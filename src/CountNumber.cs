/*
 * Counts a text display from startValue to endValue over a scheduled timeline span, restarts on
 * retrigger, and dispatches the action's end when the span finishes.
 */
using Godot;


namespace Welnevio
{
	[Tool, GlobalClass]
	public partial class CountNumber : SequenceAction
	{
	[Export] public UIText target;
	[Export] public int startValue;
	[Export] public int endValue = 100;
	[Export] public Duration duration;

		int _actionID = -1;
		int _animationID = -1;

		protected override void _OnTrigger()
		{
			if
			(
				target == null
			)
			{
				return;
			}

			// A retrigger cancels the running action first, so only one count is live.
			if( _actionID != -1 )
			{
				CancelAction( _actionID );
			}

			int actionID = DispatchStart();

			_actionID = actionID;

			var ta = TimeLineManager.ScheduleSpanWith
			(
				this.duration,
				( span, updateType ) =>	
				{
					// Ignores callbacks from an older span, because _animationID holds only the
					// newest one.
					if( _animationID != span.id )
					{
						return;					
					}

					// Interpolates by phase; for example, 0 to 100 at phase 0.25 shows 25.
					int v = Mathf.RoundToInt
					(
						startValue + span.phase * ( endValue - startValue )
					);

					target.Set( v.ToString() );

					if( updateType == TimeLineSpanUpdateType.End )
					{
						target.Set( endValue.ToString() );
						DispatchEnd( actionID );
					}

					return;
				},
				null
			);

			_animationID = ta.id;
		}
	}
}
