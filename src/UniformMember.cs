using Godot;

namespace Welnevio
{
  /// <summary>
  /// One parameter of a material: a shader uniform of a ShaderMaterial, or a stored property of
  /// any other material.
  /// </summary>
  public class UniformMember
  {
    public string name;
    public Variant.Type type;

    public T Get<[MustBeVariant] T>( Material material )
    {
      var shaderMaterial = material as ShaderMaterial;

      if ( shaderMaterial != null )
      {
        var value = shaderMaterial.GetShaderParameter( name );

        // A uniform the material never set holds the shader's default value.
        if ( value.VariantType == Variant.Type.Nil && shaderMaterial.Shader != null )
        {
          value = RenderingServer.ShaderGetParameterDefault( shaderMaterial.Shader.GetRid(), name );
        }

        return value.As<T>();
      }

      return material.Get( name ).As<T>();
    }

    public void Set( Material material, Variant value )
    {
      var shaderMaterial = material as ShaderMaterial;

      if ( shaderMaterial != null )
      {
        shaderMaterial.SetShaderParameter( name, value );
        return;
      }

      material.Set( name, value );
    }
  }
}
