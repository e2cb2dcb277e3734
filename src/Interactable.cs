/*
 * Pairs an interaction action with an enabled flag that the iEnablable methods read and set.
 */
using Godot;

namespace Welnevio;


[ Tool, GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/Interactable.svg" ) ]
public partial class Interactable:Node3D, iEnablable
{
    [ Export ] public bool enabled = true;

    [ Export ] public Action onInteraction;

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled( bool enabled )
    {
        this.enabled = enabled;
    }
}
