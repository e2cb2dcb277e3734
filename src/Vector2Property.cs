/*
 * A vec2 shader parameter: a named Vector2 value that Apply writes into a material through its
 * Vector2PropertyName, while GetValue and GetParameterType report it as a Variant and as the Vec2
 * global parameter type.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class Vector2Property:ShaderProperty
  {
    [Export] public Vector2PropertyName propertyName;
    [Export] public Vector2 value;

    /// <summary>
    /// Reads through propertyName, so that field must be set before name is used.
    /// </summary>
    public string name => propertyName.propertyName;

    public override ShaderPropertyName GetPropertyName()
    {
      return propertyName;
    }

    public override Variant GetValue()
    {
      return value;
    }

    public override RenderingServer.GlobalShaderParameterType GetParameterType()
    {
      return RenderingServer.GlobalShaderParameterType.Vec2;
    }

    public override void Apply( Material material )
    {
      propertyName.Set( material, value );
    }

    /// <summary>
    /// Builds the name object and the value together for properties made in code.
    /// </summary>
    public static Vector2Property Create( string name, Vector2 value )
    {
      return new Vector2Property{ propertyName = Vector2PropertyName.Create( name ), value = value };
    }
  }
}
