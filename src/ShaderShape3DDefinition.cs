using System.Collections.Generic;

namespace Welnevio
{
  /// <summary>
  /// A shape type with the parameters, and their default values, that describe it.
  /// </summary>
  public class ShaderShape3DDefinition
  {
    public ShaderShapeType type;
    public List<ShaderProperty> properties;

    public ShaderShape3DDefinition( ShaderShapeType type, List<ShaderProperty> properties )
    {
      this.type = type;
      this.properties = properties;
    }
  }
}
