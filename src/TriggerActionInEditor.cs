/*
 * Editor tool node whose inspector "Trigger" button fires the exported action through
 * Action.Trigger.
 */
using Godot;
using System;
using Welnevio;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class TriggerActionInEditor:Node
{
    [Export]public Action action;
    [ExportToolButton( "Trigger" )] public Callable ExecuteButton => 
        Callable.From( () => { Action.Trigger( action ); } );
    
}
