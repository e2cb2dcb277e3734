using Godot;

namespace Welnevio
{
  /// <summary>
  /// A named shader parameter together with a value, applied to one material or set as a project
  /// wide global shader parameter.
  /// </summary>
  [Tool]
  [GlobalClass]
  public abstract partial class ShaderProperty:Resource
  {
    public abstract ShaderPropertyName GetPropertyName();
    public abstract Variant GetValue();
    public abstract RenderingServer.GlobalShaderParameterType GetParameterType();
    public abstract void Apply( Material material );

    public void ApplyGlobal()
    {
      RenderingServer.GlobalShaderParameterSet( GetPropertyName().propertyName, GetValue() );
    }

    public void AddAsGlobalUniform()
    {
      RenderingServer.GlobalShaderParameterAdd( GetPropertyName().propertyName, GetParameterType(), GetValue() );
    }
  }
}
