/*
 * Resource that pairs a shader float property name with a UI number. UpdateMaterial computes the
 * number for the container and writes it into the material, and skips the write when either field
 * is unset.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class ShaderUINumber:Resource
{
  [Export]
  public FloatPropertyName floatPropertyName;
  
  [Export]
  public UINumber  number;
  
  public void UpdateMaterial( UIStylePropertyContainer container, Material material )
  {
    if( floatPropertyName == null || number == null )
    {
      return;
    }

    var n = UINumber.Compute( container as Control, number );

    floatPropertyName.Set( material, n );
  }


  public override string ToString()
  {
    return RJLog.GetInfo( floatPropertyName, number ); 
  }
}
