/*
 * Material that uses the shared nine-patch shader and exposes typed size and borders properties
 * bound to that shader's parameter names.
 */
using Godot;

namespace Welnevio;

[Tool]
public partial class UINinePatchMaterial:CustomMaterial
{
  public readonly CustomMaterialProperty<Vector2> size;
  public readonly CustomMaterialProperty<Vector4> borders;

  public UINinePatchMaterial()
  {
    Shader  = UINinePatchShader.shader.Get();
    size    = new CustomMaterialProperty<Vector2>( this, UINinePatchShader.size );
    borders = new CustomMaterialProperty<Vector4>( this, UINinePatchShader.borders );
  }
}
