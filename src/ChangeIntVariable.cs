/*
 * When triggered, adds num to the linked IntVariable through its value setter, so class rules and
 * change events still apply.
 */
using System;
using Godot;
using Welnevio;

namespace Welnevio
{
  [Tool, GlobalClass]
  public partial class ChangeIntVariable:Action
  {
    [Export]
      public IntVariable variable;
    
    [Export]
      public int num;

    protected override void _OnTrigger()
    {
      if( variable == null )
      {
        return;
      }

      variable.value = variable.value + num;
    }
  }
}
