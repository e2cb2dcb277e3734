/*
 * Pairs a Vector4 parameter name with a stored value. The value can be written to a material, read
 * back from it, or blended from another vector before writing.
 */
using Godot;
using Welnevio;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Vector4Property: ShaderProperty
{
  [Export]
  public Vector4PropertyName propertyName;

  [Export]
  public Vector4 value;

  public override ShaderPropertyName GetPropertyName(){ return propertyName; }
  public override Variant GetValue () {
  
    return Variant.From(value);
  }

  public override Godot.RenderingServer.GlobalShaderParameterType GetParameterType()
  {
    return Godot.RenderingServer.GlobalShaderParameterType.Vec4;
  }

  public override void Apply( Godot.Material material )
  {
    propertyName.Set( material, value );
  }

  public void ReadFrom ( Godot.Material material )
  {
    value = propertyName.Get( material );
  }

  /// <summary>
  /// Blends from the given vector toward the stored value. For example, from (0,0,0,0) with value
  /// (4,8,0,0) and lerpState 0.25 writes (1,2,0,0), and value stays unchanged.
  /// </summary>
  public void ApplyLerped ( Godot.Material material, Godot.Vector4 from,  float lerpState )
  {
    var l = from.Lerp ( value, lerpState );
    
    propertyName.Set( material, l );
  }

  public static Vector4Property Create(string name, Godot.Vector4 value )
  {
    return new Vector4Property(){
      propertyName = Vector4PropertyName.Create( name ),
      value = value
    };
  }

}
