/*
 * A float shader parameter kept as a resource. It holds a name and a value that can be written to
 * a material, read back from one, or blended in from another value.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class FloatProperty:ShaderProperty
  {
    [Export] public FloatPropertyName propertyName;
    [Export] public float value;

    /// <summary>
    /// propertyName must be set before this is read.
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
      // Gives the float type for registering this as a global shader parameter.
      return RenderingServer.GlobalShaderParameterType.Float;
    }

    public override void Apply( Material material )
    {
      propertyName.Set( material, value );
    }

    public void ReadFrom( Material material )
    {
      // Copies the material's current value in, for example to capture a starting point for
      // ApplyLerped.
      value = propertyName.Get( material );
    }

    /// <summary>
    /// Writes from blended toward the stored value; the stored value is left unchanged.
    /// </summary>
    public void ApplyLerped( Material material, float from, float lerpState )
    {
      // A lerpState of 0 writes from, and 1 writes value. For example, from 2 toward value 4 at
      // lerpState 0.25 writes 2.5.
      propertyName.Set( material, Mathf.Lerp( from, value, lerpState ) );
    }

    public static FloatProperty Create( string name, float value )
    {
      return new FloatProperty{ propertyName = FloatPropertyName.Create( name ), value = value };
    }
  }
}
