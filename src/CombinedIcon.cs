/*
 * Holds a list of input icons as one icon, and treats two such icons as equal when their icon
 * arrays match entry by entry.
 */
using Godot;
namespace Welnevio
{
  [Tool]
  [GlobalClass]
  [Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
  public partial class CombinedIcon:InputIcon
  {
    [Export]
    public InputIcon[] icons = new InputIcon[]{};

    public override bool Equals( object obj )
    {
      CombinedIcon combinedIcon = obj as CombinedIcon;

      // Null, and any object that is not a CombinedIcon, leaves this null, so it returns false.
      if( combinedIcon == null )
      {
        return false;
      }

      return Arrays.AreEntriesEqual( this.icons, combinedIcon.icons );

    }
  }
}
