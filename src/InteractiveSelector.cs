/*
 * Decides whether a node is selected by checking, in turn, whether it has a Pointable, a Grabbable
 * and an Interactable direct child, and whether each one is enabled. Each check is matched against
 * its own pair of Trillean settings, and Selects returns false at the first check that fails.
 */
using Godot;
using Godot.Collections;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class InteractiveSelector:Selector
{   
    [Export]
    public Trillean isPointable = Trillean.Any;

    [Export]
    public Trillean pointableEnabled = Trillean.Any;

    [Export]
    public Trillean isGrabbable = Trillean.Any;

    [Export]
    public Trillean grabbableEnabled = Trillean.Any;

    [Export]
    public Trillean isInteractable = Trillean.Any;


    [Export]
    public Trillean interactableEnabled = Trillean.Any;

    public override bool Selects( Node node )
    {
        if ( !Matches<Pointable>( node, isPointable, pointableEnabled ) )
            return false;

        if ( !Matches<Grabbable>( node, isGrabbable, grabbableEnabled ) )
            return false;

        if ( !Matches<Interactable>( node, isInteractable, interactableEnabled ) )
            return false;
        
        return true;
    }

    /// <summary>
    /// A missing component counts as not enabled, so the enabled test sees false whenever no direct
    /// child of type T is found.
    /// </summary>
    private bool Matches<T>( Node node, Trillean isType, Trillean isEnabled ) where T:Node, iEnablable
    {
        T t = Nodes.Find<T>( node, NodePathLocatorType.DirectChildren );

        if ( !TrilleanLogic.Matches( isType, t != null, true ) )
            return false;

        if ( !TrilleanLogic.Matches( isEnabled, t != null && t.IsEnabled(), true ) )
            return false;

        return true;
    }
}
