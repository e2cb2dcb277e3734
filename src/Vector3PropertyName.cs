/*
 * Names a vec3 shader parameter and reads or writes it on a material through the base class's
 * generic _Get and _Set, with Get handing _Get Vector3.Zero along with the material.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Vector3PropertyName: ShaderPropertyName
{
  public override Godot.RenderingServer.GlobalShaderParameterType GetParameterType()
  {
    return Godot.RenderingServer.GlobalShaderParameterType.Vec3;
  }

  public void Set(Godot.Material material, Godot.Vector3 value)
  {
    _Set<Godot.Vector3>( material,  value );
  }

  public Godot.Vector3 Get(Godot.Material material)
  {
    return _Get<Godot.Vector3>( material, Godot.Vector3.Zero );
  }

  /// <summary>
  /// Only the inherited propertyName field is set.
  /// </summary>
  public static Vector3PropertyName Create(string name)
  {
    return new Vector3PropertyName(){ propertyName = name };
  }

}
