/*
 * Typed wrapper for a texture (Sampler2D) parameter name: Set and Get forward to the base class's
 * generic accessors with Texture2D as the value type.
 */
using Godot;
using Welnevio;

namespace Welnevio;



[Tool]
[GlobalClass]
public partial class Sampler2DPropertyName: ShaderPropertyName
{
  public override Godot.RenderingServer.GlobalShaderParameterType GetParameterType()
  {
    return Godot.RenderingServer.GlobalShaderParameterType.Sampler2D;
  }

  public void Set(Material material, Texture2D value)
  {
    _Set<Texture2D>( material,  value );
  }

  public Texture2D Get(Material material)
  {
    // Null is returned when a non-shader material has no matching property.
    return _Get<Texture2D>( material, null );
  }

  /// <summary>
  /// Shared instance bound to "albedo_texture", created once when the class is first used.
  /// </summary>
  public static Sampler2DPropertyName albedoTexture = Create( "albedo_texture" );

  public static Sampler2DPropertyName Create(string name)
  {
    return new Sampler2DPropertyName(){ propertyName = name };
  }
}
