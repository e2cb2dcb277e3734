/*
 * Holds the nine-patch shader, loaded through a cached resource, and the names of its size and
 * borders parameters for materials to share.
 */
using Godot;

namespace Welnevio;

public class UINinePatchShader
{
  public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/UI/Shaders/NinePatch/UINinePatch.gdshader" );

  public static readonly Vector2PropertyName size = Vector2PropertyName.Create("size");
  public static readonly Vector4PropertyName borders = Vector4PropertyName.Create("borders");
}
