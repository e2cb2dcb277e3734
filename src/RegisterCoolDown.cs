/*
 * On trigger, starts the referenced CoolDown's cooldown without running its wrapped action.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/ConditionalAction.svg")]
public partial class RegisterCoolDown:Action
{   
    [Export]public CoolDown coolDown;

    protected override void _OnTrigger()
    {
       coolDown.RegisterCoolDown();
    }
}
