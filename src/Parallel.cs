/*
 * Triggers a set of actions together: the exported list plus, if enabled, the node's direct child
 * Actions. It reports them as one sequence run. The run ends when the first sequence child
 * finishes or when all have, depending on the mode. A listener is attached to each sequence child
 * before anything is triggered. The shared running flag and numFinished counter let only the first
 * deciding event end or cancel the run; later events are then ignored.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio;

[ Tool ]
[ GlobalClass ]
[ Icon( "res://addons/welnevio_action_library/Icons/Parallel.svg") ]
public partial class Parallel:SequenceAction
{
    public enum Mode
    {
        First_Finishes_Sequence,
        Wait_For_All_To_Finish
    }

    [ Export] public Mode mode = Mode.Wait_For_All_To_Finish;
    [ Export] public Action[] actions = new Action[]{};
    [ Export] public bool triggerDirectChildren = true;
    [ Export] public bool ignoreNonSequenceActions = true;
    [ Export] public bool errorsCountAsFinished = false;

    protected override void _OnTrigger()
    {
        // Copied into a local list so that adding the child actions below leaves the exported
        // array untouched.
        var actions = new List<Action>( this.actions );

        if( triggerDirectChildren )
        {
            this.ForEachDirectChild<Action>( a => actions.Add( a ) );
        }

        // Only sequence actions report a finish, so only these are counted toward ending the run.
        var sequenceActions = actions.FilterAndMap<Action,SequenceAction>( ( a, i ) => a is SequenceAction, a => (SequenceAction)a );

        int sequenceID = DispatchStart();

        // A non-sequence action is done as soon as it is triggered, so in this mode the run can
        // end right after triggering everything.
        if( ignoreNonSequenceActions == false && sequenceActions.Count != actions.Count && mode == Parallel.Mode.First_Finishes_Sequence )
        {
            actions.ForEach( a => Action.Trigger( a ) );
            DispatchEnd( sequenceID );
            return;
        }


        int numFinished = 0;
        bool running = true;
        sequenceActions.ForEach( sa =>
        {
            sa.onSequenceDone.Once( ( fe )=>
            {
                // Once the run has ended or been cancelled, finishes arriving afterwards are
                // dropped.
                if( ! running )
                {
                    return;
                }

                if( fe.success == false )
                {
                    if( this.errorsCountAsFinished )
                    {
                        numFinished ++;
                    }
                    else
                    {
                        // when an errors should not count as finished
                        // and an error is threw, we got to bail out asap
                        // and cancel the entire sequence action

                        running = false;
                        DispatchCancelled( sequenceID );
                        return;                        
                    }
                }
                else
                {
                    numFinished ++;
                }
                

                if( mode == Parallel.Mode.First_Finishes_Sequence )
                {
                    running = false;
                    DispatchEnd( sequenceID );
                    return;
                }

                // With three sequence children, numFinished goes 1, 2, 3, and the run ends on the
                // third finish; a failure that doesn't count cancels it earlier.
                if( Parallel.Mode.Wait_For_All_To_Finish == this.mode && numFinished == sequenceActions.Count )
                {
                    running = false;
                    DispatchEnd( sequenceID );
                    return;
                }

            } );

        } );

        // Non-sequence actions are triggered here too; when ignored, they just don't count toward
        // the finish.
        actions.ForEach( a => Action.Trigger( a ) );

        // Without sequence actions no finish event will come, so the run ends once all are triggered.
        if( sequenceActions.Count == 0 )
        {
            DispatchEnd( sequenceID );
        }
    }
}
