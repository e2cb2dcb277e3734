/*
 * Tracks which Pointer objects are currently pointing at this node. UpdatePointerState is the
 * single place that adds or removes a pointer. It fires per-pointer actions, plus onPointed and
 * onUnpointed when the count moves between zero and one, and mirrors the list into the exported
 * array.
 */
using Godot;

namespace Welnevio
{
  using System.Collections.Generic;

  [GlobalClass]
  [Tool]
  [Icon("res://addons/welnevio_action_library/Icons/Pointable.svg")]
  public partial class Pointable:Node3D, iEnablable
  {
    [Export]
    public bool enabled = true;

    [Export]
    public int pointingPriority;

    [Export]
    public Action onPointed;

    [Export]
    public Action onUnpointed;

    [Export]
    public Action onPointerAdded;

    [Export]
    public Action onPointerRemoved;

    [ExportGroup("Highlighting")]
    [Export]
    public HighlightEffect highlightEffect;

    [Export]
    public Node3D[] highlightTargets = new Node3D[]{};

    [ExportGroup("Read Only")]
    [Export]
    public Pointer[] pointers = new Pointer[]{};

    /// <summary>
    /// This list holds the real state; the exported pointers array is a copy rebuilt after each
    /// change.
    /// </summary>
    List<Pointer> _pointers = new List<Pointer>();

    public bool IsEnabled()
    {
      return enabled;
    }

    public void SetEnabled( bool enabled )
    {
      this.enabled = enabled;
    }

    public int numPointing => _pointers.Count;

    public bool IsPointedBy( Pointer pointer )
    {
      return _pointers.Contains( pointer );
    }

    public void UpdatePointerState( Pointer pointer, bool pointed )
    {
      // Repeating the current state returns early, so a pointer is never added twice and actions
      // fire only on real changes.
      if( IsPointedBy( pointer ) == pointed )
      {
        return;
      }
      
      if( pointed )
      {
        _pointers.Add( pointer );
        Action.Trigger( onPointerAdded );

        // For a first pointer, the count goes from 0 to 1 and both actions fire, with
        // onPointerAdded first; a second pointer fires only onPointerAdded.
        if( _pointers.Count == 1)
        {
          Action.Trigger( onPointed );
        }
      }
      else
      {
        _pointers.Remove( pointer );
        Action.Trigger( onPointerRemoved );

        if( _pointers.Count == 0 )
        {
          Action.Trigger( onUnpointed );
        }
      }

      pointers = _pointers.ToArray();
    }
    
  }
}
