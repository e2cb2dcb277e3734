/*
 * Adds one warning for each node under the exported roots whose _GetConfigurationWarnings returns
 * a non-empty array, then shows how many nodes were checked, with the same trigger flow as the
 * transform check.
 */
using Godot;
using System;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class CheckWarnings:DebugAction
  {
    protected const string name = "Check Warnings";

    [Export]
    public Node[] roots = Array.Empty< Node >();

    private int _numProcessed = 0;

    protected override void _OnTrigger()
    {
      ClearMessages();
      _numProcessed = 0;

      int index = DispatchStart();

      Arrays.ForEach
      (
        roots,
        r => Nodes.ForEach<Node>
        (
          r,
          n => CheckWarningsOf( n ) 
        )
      );

      UpdateStatus("Processed: " + _numProcessed );
      FinishMessages();
      DispatchEnd( index );
    }

    private void CheckWarningsOf( Node n)
    {
      var warnings = n._GetConfigurationWarnings();

      // A null array counts as having no warnings.
      if ( warnings != null && warnings.Length > 0)
      {
        Warning(n, "Has " + warnings.Length + " warnings" );
      }
      _numProcessed ++;
    }
  }
}
