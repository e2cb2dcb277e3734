/*
 * Base for actions that report when a run finishes. DispatchStart gives each run an increasing id,
 * and DispatchEnd or DispatchCancelled publish that id with a success flag on onSequenceDone, so
 * listeners can tell runs apart.
 */
using Godot;
using System;

namespace Welnevio;

[ Tool ]
[ GlobalClass ]
[ Icon( "res://addons/welnevio_action_library/Icons/SequenceAction.svg") ]
public abstract partial class SequenceAction:Action
{

    /// <summary>
    /// Starts at 0, so the first id issued is 1.
    /// </summary>
    private int _dispatchCounter;

    public int GetLastSequenceActionID()
    {
        return _dispatchCounter;
    }





    public int DispatchStart()
    {
        _dispatchCounter ++;
        return _dispatchCounter;
    }

    public void DispatchEnd( int id )
    {
        onSequenceDone.DispatchEvent( new SequenceActionFinishedEvent(){ id = id, success = true } );
    }

    public void DispatchCancelled( int id )
    {
        onSequenceDone.DispatchEvent( new SequenceActionFinishedEvent(){ id = id, success = false } );
    }

    public readonly EventSlot<SequenceActionFinishedEvent> onSequenceDone = new EventSlot<SequenceActionFinishedEvent>();

    public virtual void CancelAction( int id )
    {

    }

    public int TriggerSequenceAndGetID()
    {
        // If the last id is 4, then 5 is returned when Trigger started a run, and -1 when it
        // started none.
        int expectedID = GetLastSequenceActionID() + 1;
        this.Trigger();

        if( GetLastSequenceActionID() >= expectedID )
        {
            return expectedID;
        }

        return -1;
    }


}
