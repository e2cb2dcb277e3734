/*
 * Passes only the first trigger through to action. Setting the exported canTrigger back to true
 * re-arms it.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/ConditionalAction.svg")]
public partial class Once:Action
{
    [Export]public Action action;
    [Export]public bool canTrigger = true;
    
    protected override void _OnTrigger()
    {   
        if ( !canTrigger )
        {
            return;
        }

        // The flag is cleared before triggering, so a trigger that re-enters during action is
        // blocked too.
        canTrigger = false;
        Action.Trigger( action );                                
    }
}
