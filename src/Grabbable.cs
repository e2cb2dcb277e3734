using Godot;

namespace Welnevio;

/// <summary>
/// Marks an object a Grabber can pick up. It sits beside the object's Pointable, under the same
/// parent.
/// </summary>
[ Tool, GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/Pointable.svg" ) ]
public partial class Grabbable:Node3D, iEnablable
{
    [ Export ] public bool enabled = true;

    /// <summary>
    /// The node the grabber moves and rotates.
    /// </summary>
    [ Export ] public Node3D grabTarget;

    /// <summary>
    /// The body whose velocities are cleared while it is held.
    /// </summary>
    [ Export ] public RigidBody3D rigidBody3D;

    Pointable _disabledPointable;

    public bool IsEnabled()
    {
        return enabled;
    }

    /// <summary>
    /// Called with the grabber when a grab starts and with null when it ends. While held, the
    /// sibling Pointable is disabled if the grabber asks for it, and enabled again on release.
    /// </summary>
    public void SetGrabber( Grabber grabber )
    {
        if ( grabber != null && grabber.disablePointableDuringGrab )
        {
            var pointable = Nodes.Find<Pointable>( GetParent(), NodePathLocatorType.DirectChildren );

            if ( pointable != null && pointable.IsEnabled() )
            {
                pointable.SetEnabled( false );
                _disabledPointable = pointable;
            }

            return;
        }

        if ( grabber == null && _disabledPointable != null )
        {
            _disabledPointable.SetEnabled( true );
            _disabledPointable = null;
        }
    }
}
