/*
 * Typed wrapper for an integer 2D vector parameter; Get returns Vector2I.Zero when a non-shader
 * material lacks a matching property.
 */
using Godot;
using Welnevio;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Vector2IPropertyName: ShaderPropertyName
{
  public override Godot.RenderingServer.GlobalShaderParameterType GetParameterType()
  {
    return Godot.RenderingServer.GlobalShaderParameterType.Ivec2;
  }

  public void Set(Godot.Material material, Godot.Vector2I value)
  {
    _Set<Godot.Vector2I>( material,  value );
  }

  public Godot.Vector2I Get(Godot.Material material)
  {
    return _Get<Godot.Vector2I>( material, Godot.Vector2I.Zero );
  }

  /// <summary>
  /// Builds an instance bound to the given parameter name.
  /// </summary>
  public static Vector2IPropertyName Create(string name)
  {
    return new Vector2IPropertyName(){ propertyName = name };
  }

}
