namespace Welnevio;

public static class UIStylePropertyContainers
{
    /// <summary>
    /// Queues the node for the next optimized layout pass of its UI.
    /// </summary>
    public static void SetDirty( UIStylePropertyContainerNode node )
    {
        var ui = UIHolder.GetUI( node as Godot.Control );

        if ( ui == null )
        {
            return;
        }

        ui.SetDirty( node );
    }

    /// <summary>
    /// Tells the UI the node was just updated, so its optimized pass skips it this frame.
    /// </summary>
    public static void CommitUpdateInfo( UIStylePropertyContainerNode node )
    {
        var ui = UIHolder.GetUI( node as Godot.Control );

        if ( ui == null )
        {
            return;
        }

        ui.SetUpdated( node );
    }

    public static bool HasActiveTransitions( UIStylePropertyContainerNode node )
    {
        var numberTransitions = node.GetActiveUINumberTransitions();

        if ( numberTransitions != null && numberTransitions.Exists( t => t != null && t.transitioning ) )
        {
            return true;
        }

        var colorTransitions = node.GetActiveUIColorTransitions();

        return colorTransitions != null && colorTransitions.Exists( t => t != null && t.transitioning );
    }
}
