using Godot;

namespace Welnevio
{
  /// <summary>
  /// Switches a node's processing, input, physics processing, signals and visibility, and tells
  /// the node about it when it is an iNodeState.
  /// </summary>
  public static class NodeState
  {
    /// <summary>
    /// Turns everything on; the node inherits its process mode again.
    /// </summary>
    public static void Enable( Node node )
    {
      Configure( node, Trillean.True, Trillean.True, Trillean.True, Trillean.True, Trillean.True, 
                 true, Node.ProcessModeEnum.Inherit );
    }

    /// <summary>
    /// Turns everything off and hides the node; its process mode becomes Disabled, which also
    /// stops its descendants that inherit it.
    /// </summary>
    public static void Disable( Node node )
    {
      Configure( node, Trillean.False, Trillean.False, Trillean.False, Trillean.False, Trillean.False, 
                 true, Node.ProcessModeEnum.Disabled );
    }

    public static void Configure( Node node, NodeStateConfiguration configuration )
    {
      if ( configuration == null )
      {
        return;
      }

      Configure( node, 
        configuration.processEnabled, configuration.inputEnabled, configuration.physicsEnabled, 
        configuration.signalsEnabled, configuration.visible, 
        configuration.setProcessMode, configuration.processMode
      );
    }

    public static void Configure( Node node, Trillean processEnabled, Trillean inputEnabled, 
                                  Trillean physicsEnabled, Trillean signalsEnabled, Trillean visible,
                                  bool setProcessMode, Node.ProcessModeEnum processMode )
    {
      if ( node == null )
      {
        return;
      }

      if ( processEnabled != Trillean.Any )
      {
        node.SetProcess( processEnabled == Trillean.True );
      }

      if ( inputEnabled != Trillean.Any )
      {
        var enabled = inputEnabled == Trillean.True;
        node.SetProcessInput( enabled );
        node.SetProcessUnhandledInput( enabled );
        node.SetProcessUnhandledKeyInput( enabled );
        node.SetProcessShortcutInput( enabled );
      }

      if ( physicsEnabled != Trillean.Any )
      {
        node.SetPhysicsProcess( physicsEnabled == Trillean.True );
      }

      if ( signalsEnabled != Trillean.Any )
      {
        node.SetBlockSignals( signalsEnabled != Trillean.True );
      }

      if ( visible != Trillean.Any )
      {
        var isVisible = visible == Trillean.True;

        if ( node is Node3D node3D )
        {
          node3D.Visible = isVisible;
        }
        else if ( node is CanvasItem canvasItem )
        {
          canvasItem.Visible = isVisible;
        }
      }

      if ( setProcessMode )
      {
        node.ProcessMode = processMode;
      }

      if ( node is iNodeState nodeState )
      {
        nodeState.OnNodeStateChanged();
      }
    }
  }
}
