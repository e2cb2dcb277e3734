/*
 * Wraps an action so that a trigger during a cooldown is dropped, while any other trigger runs the
 * action and schedules a timeline event to end the cooldown. Only the latest event's ID is kept,
 * so older events are ignored.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/ConditionalAction.svg")]
public partial class CoolDown:Action
{
    [Export]public Action action;
    [Export]public Duration coolDownDuration;

    /// <summary>
    /// -1 means no cooldown event is tracked.
    /// </summary>
    private int _coolDownID = -1;

    bool _isCoolingDown = false;

    public void RegisterCoolDown()
    {   
        // With no duration the flag stays false, so every trigger passes.
        _isCoolingDown = coolDownDuration != null;

        if ( coolDownDuration == null )
        {
            return;
        }

        var ev = TimeLineManager.ScheduleEventIn
        (
            coolDownDuration.timeLine,
            coolDownDuration.GetDurationInSeconds(),        
            (ev) => 
            {
                // Events from an earlier registration, or from one cleared by ResetCoolDown, no
                // longer match and are ignored.
                if ( _coolDownID != ev.id )
                {
                    return;
                }

                _isCoolingDown = false;
            }
        );

        _coolDownID = ev.id;
    }

    public void ResetCoolDown()
    {
        if ( _coolDownID == -1 )
        {
            return;
        }
        
        _isCoolingDown = false;
        // Dropping the ID means the pending event's callback will not match.
        _coolDownID = -1;
    }

    protected override void _OnTrigger()
    {   
        if ( _isCoolingDown )
        {
            return;
        }
        
        Action.Trigger( action );
        this.RegisterCoolDown();                       
    }
}
