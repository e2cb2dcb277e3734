/*
 * Re-triggers one action until it has run maxNumRepeats times, the timeline passes
 * maxRepeatDuration, or Stop is called, and then dispatches end. A failed run cancels instead. A
 * non-sequence action is triggered once and ends at once. A callback on the action's
 * onSequenceDone starts each repeat and detaches itself when the run ends.
 */
using Godot;
using System;

namespace Welnevio;

[ Tool ]
[ GlobalClass ]
[ Icon( "res://addons/welnevio_action_library/Icons/Parallel.svg") ]
public partial class RepeatSequence:SequenceAction
{
    [ Export ] public Action                      action;
    [ Export ] public int                         maxNumRepeats = 3;
    [ Export ] public float                       maxRepeatDuration = 60; /// just for safety a max duration is supplied
    [ Export ] public TimeLine                    timeLine;

    private bool                                  stopSignal = false;

    public void Stop()
    {
        stopSignal = true;
    }

    protected override void _OnTrigger()
    {
        int id = DispatchStart();
        // Cleared per run so that a Stop from an earlier run does not end this one immediately.
        stopSignal = false;

        if( ( action is SequenceAction ) == false )
        {
            Action.Trigger( action );

            DispatchEnd( id );
            return;
        }

        var sa = action as SequenceAction;

        int executed = 0;

        // Declared before it is assigned so the lambda can remove itself from the slot.
        Action<SequenceActionFinishedEvent> callBack = null;

        var tl = TimeLineManager.Ensure( this.timeLine );

        if
        (
            maxNumRepeats <= 0 &&
            ( tl == null || maxRepeatDuration <= 0 )
        )
        {
            return;
        }

        var startTime = tl.position;
        var endTime = tl.position + maxRepeatDuration;

        callBack = a =>
        {
            if( a.success == false)
            {
                DispatchCancelled( id );
                sa.onSequenceDone.RemoveAction( callBack );
                return;
            }

            
            // With maxNumRepeats 3, executed reaches 1, 2, 3 and the third finish ends the run,
            // which makes three runs in all. The limits are only checked when a run finishes.
            bool _continue = ( maxNumRepeats > 0  && ++executed >= maxNumRepeats ) || (  tl != null && tl.position >= endTime );

            // Stop takes effect only once the current run has finished.
            _continue = _continue || stopSignal;

            if( _continue )
            {
                DispatchEnd( id );
                sa.onSequenceDone.RemoveAction( callBack );
                return;
            }

            Action.Trigger( this.action );
        };

        sa.onSequenceDone.AddAction( callBack );

        Action.Trigger( this.action );
    }
}
