/*
 * Decides whether a style selector applies to a UI container, and keeps each container's combined
 * selector flags current. Selects tests five fixed tri-state fields and any extra entries against
 * the container's combined flags. UpdateParentUISelectorFlags rebuilds those lists from the top
 * down, because each container merges its parent's list, which must already be current.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[GlobalClass][Tool]
public partial class UISelector:Resource
{
    [Export] public Value hover;
    [Export] public Value dragging;
    [Export] public Value scrolling;
    [Export] public Value focus;
    [Export] public Value active;

    /// <summary>
    /// Tri-state condition: ___ ignores the flag, True requires the flag among the combined flags,
    /// and False requires it to be absent.
    /// </summary>
    public enum Value
    {
        ___,
        True,
        False
    }

    bool Matches( UIStylePropertyContainer container, Value value, UISelectorFlag flag)
    {
        if( value ==  Value.___ )
        {
            return true;
        }

        if( value == Value.True || value == Value.False )
        {
            // For example, combined flags {Hover, Focus} with Focus set to False gives false.
            return container.GetParentUISelectorFlags().Contains( flag ) == ( value == Value.True );
        }

        return true;
    }

    /// <summary>
    /// Returns true only when every condition passes, and stops at the first failure. With all
    /// fields at ___ and no entries, it returns true.
    /// </summary>
    public bool Selects( UIStylePropertyContainer container )
    {
        if( ! Matches( container, hover, UISelectorFlag.Hover ))
            return false;

        if( ! Matches( container, dragging, UISelectorFlag.Dragging ))
            return false;

        if( ! Matches( container, scrolling, UISelectorFlag.Scrolling ))
            return false;

        if( ! Matches( container, focus, UISelectorFlag.Focus ))
            return false;

        if( ! Matches( container, active, UISelectorFlag.Active ))
            return false;

        foreach( var selectorFlag in selectors )
        {
            if( ! Matches( container, selectorFlag.value, selectorFlag.selectorFlag ))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Extra flag conditions beyond the five fixed ones, each checked the same way.
    /// </summary>
    [Export] public UISelectorFlagEntry[] selectors = System.Array.Empty<UISelectorFlagEntry>();

    public static void UpdateParentUISelectorFlags( UIStylePropertyContainerNode target )
    {
        if( target == null )
            return;

        Node nd = target as Node;

        NodesWalker walker = NodesWalker.Get();

        // The target's list is rebuilt before its descendants are visited, so nested containers
        // merge a current parent list.
        CombineParentFlags( target );

        walker.PruneChildTraversal
        (
            nd,
            ( Node n ) =>
            {

                // A nested container recurses to update itself and returns false. Other nodes
                // return true.
                if( n != nd && n is UIStylePropertyContainerNode node )
                {
                    UpdateParentUISelectorFlags( node );

                    return false;
                }
                    
                return true;
            }
        );
    }

    static void CombineParentFlags( UIStylePropertyContainerNode target )
    {
        var parentFlags = target.GetParentUISelectorFlags();

        // The list becomes the target's own flags plus the parent's combined list: own {Hover}
        // plus parent {Focus} gives {Hover, Focus}.
        parentFlags.Clear();
        parentFlags.AddRange( target.GetUISelectorFlags() );

        var parentContainer = UI.GetStylePropertyContainerParent( target as Control );

        if( parentContainer != null )
        {
            Lists.Union( parentFlags, parentContainer.GetParentUISelectorFlags() );
        }

        UIStylePropertyContainers.SetDirty( target );
    }
}
