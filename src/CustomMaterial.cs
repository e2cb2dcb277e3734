/*
 * Turns a plain ShaderMaterial into a typed CustomMaterial subclass by copying each uniform value
 * that Shaders.GetUniformNames reports for its shader.
 */
namespace Welnevio
{
  using Godot;

  [Tool]
  public partial class CustomMaterial:ShaderMaterial
  {
    public void CopyUniformsFrom( ShaderMaterial material )
    {
      Shaders.GetUniformNames( material.Shader ).ForEach( (u) =>
      {
        SetShaderParameter( u, material.GetShaderParameter( u )); 
      });
    }

    public static T CreateFrom<T>( ShaderMaterial m) where T:CustomMaterial, new()
    {
      T material = new T();

      material.CopyUniformsFrom( m );

      return material;
    }

    public static CachedResource<T> Cached<T>( string path )  where T:CustomMaterial, new()
    {
      // The loaded resource is cast with as, so a resource that is not a ShaderMaterial reaches
      // CreateFrom as null.
      return new CachedResource<T>( path, (r) => CreateFrom<T>( r as ShaderMaterial ) );
    }
  }
}
