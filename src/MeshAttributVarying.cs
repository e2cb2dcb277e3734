/*
 * Supplies the vertex-stage assignment of a varying from a built-in mesh attribute, emitting code
 * only in the vertex phase.
 */
namespace Welnevio
{
  using System.Collections.Generic;
  using Godot;

  [Tool, GlobalClass]
  public partial class MeshAttributVarying:SpatialVaryingSource
  {
    public enum MeshAttribute
    {
      COLOR,
      CUSTOM0,
      CUSTOM1,
      CUSTOM2,
      CUSTOM3,
      INSTANCE_CUSTOM
    }

    [Export] public MeshAttribute meshAttribute = MeshAttribute.COLOR;

    public override List<ShaderCode> GetVaryingSource( ShaderGenerationContext context, string varyingName )
    {
      if ( ! context.isVertexPhase )
      {
        return null;
      }

      // The enum member name is written verbatim, so CUSTOM1 for a varying myVar yields "myVar =
      // CUSTOM1;".
      return ShaderGenerationModule.ToCode( varyingName + " = " + meshAttribute.ToString() + ";\n" );
    }
  }
}
