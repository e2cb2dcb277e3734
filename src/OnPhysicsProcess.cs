/*
 * Each physics frame, hands the exported actions, this node and the direct-children flag to
 * Action.TriggerAll; as a tool script this also runs in the editor.
 */
using System;
using Godot;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
    [Icon( "res://addons/welnevio_action_library/Icons/OnEvent.svg")]
    public partial class OnPhysicsProcess:Godot.Node
    {
        [Export] public Action[] actions = new Action[]{};
        [Export] public bool triggerDirectChildren = true;

        public override void _PhysicsProcess(double delta)
        {
            Action.TriggerAll(this.actions, this, this.triggerDirectChildren);
        }
    }
}
