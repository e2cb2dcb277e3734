/*
 * Base resource that describes how input icons are drawn; by default it reports no icon, returns
 * -1 from ResolveIcons and yields an empty element list.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass, Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class InputIconDefinition : Resource
{
  public virtual bool HasIconFor( InputIcon icon )
  {
    return false;
  }

  public virtual int ResolveIcons( int offset, List<InputIcon> icons )
  {
    return -1;
  }

  public virtual List<IconElement> GetIconElementsForIcon( InputIcon icon )
  {
    return new List<IconElement>();
  }
}
