/*
 * Checks the transforms of every Node3D that Nodes.ForEach reaches under each exported root and
 * reports an error for each position, rotation or scale that Math3D.IsValid rejects, and for a
 * zero scale. _OnTrigger clears old messages, resets the counter, runs the scan between
 * DispatchStart and DispatchEnd with the index it got, and then shows how many nodes were checked.
 */
using Godot;
using System;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class CheckTransforms:DebugAction
  {
    protected const string name = "Check Transforms";

    [Export]
    public Node[] roots = Array.Empty< Node >();

    private int _numProcessed = 0;

    protected override void _OnTrigger()
    {
      ClearMessages();
      // Reset on each trigger so the status counts only this run.
      _numProcessed = 0;

      int index = DispatchStart();

      Arrays.ForEach
      (
        roots,
        r => Nodes.ForEach<Node3D>
        (
          r,
          n => CheckTransformsOf( n ) 
        )
      );

      UpdateStatus("Processed: " + _numProcessed );
      FinishMessages();
      DispatchEnd( index );
    }

    /// <summary>
    /// Each check runs on its own, so one node can log several errors, and the node is counted
    /// whether or not any check fails.
    /// </summary>
    private void CheckTransformsOf( Node3D node3D)
    {
      if ( ! Math3D.IsValid( node3D.GlobalPosition ) )
      {
        Error(node3D, "GlobalPosition not valid", node3D.GlobalPosition );
      }

      if ( ! Math3D.IsValid( node3D.Position ) )
      {
        Error(node3D, "Position not valid", node3D.Position );
      }

      if ( ! Math3D.IsValid( node3D.GlobalRotation ) )
      {
        Error(node3D, "GlobalRotation not valid", node3D.GlobalRotation );
      }

      if ( ! Math3D.IsValid( node3D.Rotation ) )
      {
        Error(node3D, "Rotation not valid", node3D.Rotation );
      }

      if ( ! Math3D.IsValid( node3D.Scale ) )
      {
        Error(node3D, "Scale not valid", node3D.Scale );
      }

      if ( Math3D.IsZero( node3D.Scale ) )
      {
        Error(node3D, "Scale is zero", node3D.Scale );
      }

      _numProcessed ++;

    }
  }
}
