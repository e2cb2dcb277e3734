using Godot;
using System;

namespace Welnevio
{
  /// <summary>
  /// Base of all actions: a node that does its work in _OnTrigger when it is triggered.
  /// </summary>
  [Tool]
  [GlobalClass]
  public partial class Action : Node
  {
    /// <summary>
    /// Seed of the current trigger. Each trigger draws a new one, so actions that randomize from
    /// it (Flash, PlaySound) vary per trigger, and a copy of a trigger with the same seed
    /// randomizes the same way.
    /// </summary>
    public int networkSeed;

    static readonly Random _seedRandom = new Random();

    public void Trigger()
    {
      networkSeed = _seedRandom.Next();
      _OnTrigger();
    }

    /// <summary>
    /// The work of the action. The base does nothing, for actions that work on their own (e.g. in
    /// _Process) and are never triggered.
    /// </summary>
    protected virtual void _OnTrigger()
    {
      return;
    }

    /// <summary>
    /// Triggers the action; a null action is ignored.
    /// </summary>
    public static void Trigger( Action action )
    {
      if ( action == null )
      {
        return;
      }

      action.Trigger();
    }

    /// <summary>
    /// Triggers the given actions in order, then, when triggerDirectChildren is set, the actions
    /// among the caller's direct children.
    /// </summary>
    public static void TriggerAll( Action[] actions, Node caller, bool triggerDirectChildren )
    {
      if ( actions != null )
      {
        foreach ( var action in actions )
        {
          Trigger( action );
        }
      }

      if ( triggerDirectChildren && caller != null )
      {
        Nodes.ForEachDirectChild<Action>( caller, a => a.Trigger() );
      }
    }
  }
}
