/*
 * Holds an exported cursor shape that a control shows under the mouse; ClearCursor resets it to
 * Arrow rather than to any earlier shape.
 */
using Godot;

namespace Welnevio
{
  [Tool,GlobalClass]
  public partial class UICursor:Resource
  {
    [Export]
    public Control.CursorShape cursorShape = Control.CursorShape.PointingHand; 

    public void ApplyCursor( Control control )
    {
      control.MouseDefaultCursorShape = cursorShape;
    }

    public void ClearCursor( Control control )
    {
      control.MouseDefaultCursorShape = Control.CursorShape.Arrow;
    }
  }
}
