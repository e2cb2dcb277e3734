using Godot;
using System;

namespace Welnevio;


[ Tool ]
[ GlobalClass ]
[ Icon( "res://addons/welnevio_action_library/Icons/SequenceActionReference.svg") ]
public partial class SequenceActionReference:SequenceAction
{
    [ Export ] public SequenceAction referencedSequenceAction;
    [ ExportToolButton("Set Reference Name") ] public Callable setReferencedNameButton => Callable.From( ()=> 
    {
        if( this.referencedSequenceAction == null )
        {
            this.Name = "* (nothing)";
            return;
        }

        this.Name = "* " + this.referencedSequenceAction.Name;
    });

    protected override void _OnTrigger()
    {
        // Returning before DispatchStart makes TriggerSequenceAndGetID on this node yield -1.
        if( ! GodotObject.IsInstanceValid( this.referencedSequenceAction ) )
        {
            return;
        }

        int ownID = DispatchStart();

        // The id the target's run will get, known before the trigger, so a run that finishes
        // during its own trigger is forwarded too.
        int referenceID = referencedSequenceAction.GetLastSequenceActionID() + 1;

        var targetDone = referencedSequenceAction.onSequenceDone;

        Action<SequenceActionFinishedEvent> entry = null;
        entry = se =>
        {
            // The target may also run for other callers; only the run started here is forwarded,
            // and the entry stays attached until that run finishes.
            if( se.id != referenceID )
            {
                return;
            }

            targetDone.RemoveAction( entry );

            if( se.success )
            {
                DispatchEnd( ownID );
                return;
            }

            DispatchCancelled( ownID );
        };

        referencedSequenceAction.onSequenceDone.AddAction( entry );

        referenceID = referencedSequenceAction.TriggerSequenceAndGetID();

        // The target started no run, so no finish will come; report cancellation instead.
        if( referenceID == -1 )
        {
            referencedSequenceAction.onSequenceDone.RemoveAction( entry );
            DispatchCancelled( ownID );
        }
    }
}
