/*
 * Generates UV coordinates from vertex positions, with the output depending on the phase: it pulls
 * in the UV and transform libraries, declares a size and center uniform pair, or emits a
 * vertex-stage block that maps a swizzle of the vertex in the chosen space through mapUV into the
 * target. Other phases return null.
 */
namespace Welnevio
{
  using System.Collections.Generic;
  using Godot;

  [Tool, GlobalClass]
  public partial class VertexUVSource:UVSource
  {
    [Export] public VertexTransformSpace space;
    [Export] public VertexSwizzleType dimensions;    
    [Export] public bool useDimensionsOffset = false;
    [Export] public VertexSwizzleType dimensionsOffset;
    [Export] public string sizeCustomName = null;
    [Export] public string centerCustomName = null;

    public override List<ShaderCode> GetUV( ShaderGenerationContext context, string target, int offsetIndex)
    {
      var sizeUniformName = sizeCustomName == null || sizeCustomName == "" ? "vertexUVSourceSize" : sizeCustomName;
      var centerUniformName = centerCustomName == null || centerCustomName == "" ? "vertexUVSourceCenter" : centerCustomName;

      // Index 0 keeps the plain names, while index 1 appends _2, giving vertexUVSourceSize_2 and
      // vertexUVSourceCenter_2, so several sources can coexist without uniform name clashes.
      var suffix = offsetIndex == 0 ? "" : "_" + (offsetIndex + 1).ToString();

      sizeUniformName += suffix;
      centerUniformName += suffix;
        
      if ( ShaderPhase.Includes == context.phase )
      {
        return  Lists.Concat( ShaderGenerationModule.IncludeUVLibrary(), ShaderGenerationModule.IncludeTransformLibrary() );
      }

      if ( ShaderPhase.Variables == context.phase )
      {
        return ShaderGenerationModule.ToCode
        (
          RegexUtility.Indent
          (
            @$"

        uniform vec2 {sizeUniformName};
        uniform vec2 {centerUniformName};

        ",
          "",
          true
          )
        );
      }

      if ( ShaderPhase.Vertex != context.phase )
      {
        return null;
      }

      // Lowercasing turns the enum member names into GLSL swizzles, so those names must be valid
      // swizzles.
      var dims = dimensions.ToString().ToLower();
      var dimsOffset = " + vertex." + dimensionsOffset.ToString().ToLower();
      
      if ( ! useDimensionsOffset )
      {
        dimsOffset = "";
      }

      var vertexKey = "VERTEX";

      // Local space uses VERTEX directly; world and view spaces wrap it in helpers from the
      // transform library included in the includes phase.
      if ( VertexTransformSpace.World == space )
      {
        vertexKey = "localToWorld( VERTEX, MODEL_MATRIX )";
      }
      else
      if ( VertexTransformSpace.View == space )
      {
        vertexKey = "localToView( VERTEX, MODELVIEW_MATRIX )";
      }

      // The outer braces scope the local vertex variable, so more than one UV block can be emitted
      // into the same vertex function.
      return ShaderGenerationModule.ToCode
      (
        RegexUtility.Indent
        (
$@"

      {{
      vec3 vertex = {vertexKey}; 
      {target} = mapUV( vertex.{dims}{dimsOffset}, {sizeUniformName}, {centerUniformName} ); 

      }}
      
      ", 
      "  ",
      true
        )
      );
    }
  }
}
