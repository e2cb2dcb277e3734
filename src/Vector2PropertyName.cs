/*
 * Names a vec2 shader parameter and reads or writes it on a material through the base class's
 * generic _Get and _Set, with Get handing _Get Vector2.Zero along with the material.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Vector2PropertyName: ShaderPropertyName
{
  public override Godot.RenderingServer.GlobalShaderParameterType GetParameterType()
  {
    return Godot.RenderingServer.GlobalShaderParameterType.Vec2;
  }

  public void Set(Godot.Material material, Godot.Vector2 value)
  {
    _Set<Godot.Vector2>( material,  value );
  }

  public Godot.Vector2 Get(Godot.Material material)
  {
    return _Get<Godot.Vector2>( material, Godot.Vector2.Zero );
  }

  /// <summary>
  /// Only the inherited propertyName field is set.
  /// </summary>
  public static Vector2PropertyName Create(string name)
  {
    return new Vector2PropertyName(){ propertyName = name };
  }

}
