/*
 * A vec3 shader parameter: a named Vector3 that Apply writes into a material through its
 * Vector3PropertyName, reported by GetValue as a Variant and by GetParameterType as the Vec3
 * global type.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class Vector3Property:ShaderProperty
  {
    [Export] public Vector3PropertyName propertyName;
    [Export] public Vector3 value;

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
      return RenderingServer.GlobalShaderParameterType.Vec3;
    }

    public override void Apply( Material material )
    {
      propertyName.Set( material, value );
    }

    /// <summary>
    /// Makes both the name object and the value in one step.
    /// </summary>
    public static Vector3Property Create( string name, Vector3 value )
    {
      return new Vector3Property{ propertyName = Vector3PropertyName.Create( name ), value = value };
    }
  }
}
