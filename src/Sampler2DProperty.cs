/*
 * A shader property whose value is a texture: Apply sets it on one material under its sampler
 * name, and the base class can publish it as a global parameter of type Sampler2D.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class Sampler2DProperty:ShaderProperty
  {
    [Export] public Sampler2DPropertyName propertyName;
    [Export] public Texture2D value;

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
      return RenderingServer.GlobalShaderParameterType.Sampler2D;
    }

    public override void Apply( Material material )
    {
      propertyName.Set( material, value );
    }
  }
}
