/*
 * Names a vec4 shader parameter and reads or writes it on a material through the base class's
 * generic _Get and _Set, with Get handing _Get Vector4.Zero along with the material.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Vector4PropertyName: ShaderPropertyName
{
  public override Godot.RenderingServer.GlobalShaderParameterType GetParameterType()
  {
    return Godot.RenderingServer.GlobalShaderParameterType.Vec4;
  }

  public void Set(Godot.Material material, Godot.Vector4 value)
  {
    _Set<Godot.Vector4>( material,  value );
  }

  public Godot.Vector4 Get(Godot.Material material)
  {
    return _Get<Godot.Vector4>( material, Godot.Vector4.Zero );
  }

  /// <summary>
  /// Only the inherited propertyName field is set.
  /// </summary>
  public static Vector4PropertyName Create(string name)
  {
    return new Vector4PropertyName(){ propertyName = name };
  }

}
