/*
 * Runs ifAction when either condition or sceneCondition evaluates true and elseAction otherwise,
 * deciding afresh on every trigger.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/ConditionalAction.svg")]
public partial class ConditionalAction:Action
{   
    [ExportGroup("Condition")]
    [Export]public Condition condition;
    [Export] public SceneCondition sceneCondition;
    
    [ExportGroup("Actions")]
    [Export]public Action ifAction;
    [Export]public Action elseAction;

    protected override void _OnTrigger()
    {   
        // Because || short-circuits, sceneCondition is evaluated only when condition evaluates
        // false.
        var conditionIsTrue = Condition.Evaluate( condition ) || SceneCondition.Evaluate( sceneCondition );
        
        if ( conditionIsTrue )
        {
            Action.Trigger( ifAction );                    
        }
        else
        {
            Action.Trigger( elseAction );                                
        }
    }
}
