/*
 * Resource that pairs a shader color property name with a UI color. UpdateMaterial computes the
 * color for the container and writes it into the material, and does nothing if either is unset.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class ShaderUIColor:Resource
{
  [Export]
  public ColorPropertyName colorPropertyName;
  [Export]
  public UIColor color;

  public void UpdateMaterial( UIStylePropertyContainer container, Material material )
  {
    if(colorPropertyName == null || color == null )
    {
      return;
    }
    
    var c = UIColor.Compute( container as Control, color );

    colorPropertyName.Set( material, c );
  }

  public override string ToString()
  {
    return RJLog.GetInfo( colorPropertyName, color ); 
  }
}
