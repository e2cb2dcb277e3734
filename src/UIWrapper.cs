/*
 * Region that, after its base layout, resizes its wrapped control to the region's own size and
 * places it at the region's origin.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/UIRegion.svg")]

public partial class UIWrapper : UIRegion
{
  [Export]
  public Control wrappedControl;


  public override void Layout()
  {
    base.Layout();

    if( wrappedControl != null )
    {
      wrappedControl.Size = Size;
      wrappedControl.Position = Vector2.Zero;
    }
  }
}
