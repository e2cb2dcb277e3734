/*
 * A resource grouping shader properties into one list in the inspector.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class ShaderPropertyBlock:Resource
  {
    [Export]
    public ShaderProperty[] shaderProperties = new ShaderProperty[0];
  }
}
