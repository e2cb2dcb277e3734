/*
 * On trigger, ends the referenced CoolDown's cooldown so that its next trigger runs again.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/ConditionalAction.svg")]
public partial class ResetCoolDown:Action
{   
    [Export]public CoolDown coolDown;

    protected override void _OnTrigger()
    {
       coolDown.ResetCoolDown();
    }
}
