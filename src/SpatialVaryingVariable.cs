/*
 * Declares one vec4 varying in the variables phase and, in the vertex phase, asks its source
 * module for the code that assigns it.
 */
namespace Welnevio
{
  using Godot;
  using System.Collections.Generic;

  [Tool, GlobalClass]
  public partial class SpatialVaryingVariable:ShaderGenerationModule
  {
    [Export] public string variableName;
    [Export] public SpatialVaryingSource variableSource;

    public override List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
      List<ShaderCode> code = new List<ShaderCode>();

      if ( context.isVariablesPhase )
      {
        Lists.Add( code, ToCode( "varying vec4 " + variableName + ";" ) );
      }
      else
      if ( context.isVertexPhase )
      {
        // variableSource is dereferenced here, so it must be assigned before generation reaches
        // the vertex phase.
        Lists.Add( code, variableSource.GetVaryingSource( context, variableName ) );
      }

      return ToVariants( code );
    }
  }
}
