/*
 * Asks the linked RepeatSequence to stop; it ends after its current run finishes.
 */
using Godot;
using System;

namespace Welnevio;

[ Tool ]
[ GlobalClass ]
[ Icon( "res://addons/welnevio_action_library/Icons/Parallel.svg") ]
public partial class StopRepeatSequence:Action
{
    [ Export ] public RepeatSequence repeatSequence;

    protected override void _OnTrigger()
    {
        this.repeatSequence.Stop();
    }
}
