/*
 * Emits per-material wind shader snippets, one piece for each ShaderPhase: the Wind library
 * include, a Wind uniform group with a noise texture and speed, a vertex call to applyWind that
 * receives TIME, and a fragment line. The vertex block passes cachedVertexWindAO, which starts at
 * 0.0, to applyWind. It then copies the result into the varying vertexWindAO, and the fragment
 * multiplies AO by it.
 */
using Godot;
using System;
using System.Collections.Generic;



namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class GeometryWind:GeometryModifier
  {
    [Export]
    public bool sampleAngleFromNoise = true;
    
    [Export]
    public bool heightCompensation = true;

    public override List<ShaderCode> GetGeometryCode( ShaderGenerationContext context, int offsetIndex )
    {
      // Every uniform and the varying have fixed names, so only the instance at index 0 may emit
      // code; any other index throws.
      if ( offsetIndex != 0 )
      {
        throw new Exception( "Unique component, can't be used multiple times" );
      }
      if ( ShaderPhase.Includes == context.phase )
      {
        return ShaderGenerationModule.IncludeFromLibrary( "Wind" );
      }
      else if ( ShaderPhase.Variables == context.phase )
      {
        return AsUniformGroup( "Wind", @"
        
        uniform float windStrength = 0;
        uniform vec2 windSpeed = vec2(1,1);
        uniform float windScale = 0.1;
        uniform sampler2D windNoise;
        uniform vec2 windNoiseAngleOffset;
        uniform vec2 windNoiseStrengthOffset;
        uniform float windStart = 0;
        uniform float windEnd = 1;
        uniform float windWeightCurve:hint_range(0,1) = 0.5f;
        uniform float windHeightCompensation :hint_range(0,1) = 0.5f;
        uniform float windNormalBending :hint_range(0,1) = 0.1f;
        uniform float windOcclusionAmount = 0;
        varying float vertexWindAO;
        " ); 
      }
      else if ( ShaderPhase.Vertex == context.phase )
      {
        return  ShaderGenerationModule.ToInnerBlock( "Wind" , @"

        float cachedVertexWindAO = 0.0;

        applyWind( 
          TIME, 
          MODEL_MATRIX, 
          VERTEX, 
          NORMAL,
          cachedVertexWindAO,
          windOcclusionAmount,
          windStrength,
          windSpeed,
          windScale,
          windNoise,
          windNoiseAngleOffset,
          windNoiseStrengthOffset,
          windStart,
          windEnd,
          windWeightCurve,
          windHeightCompensation,
          windNormalBending
        );

        vertexWindAO = cachedVertexWindAO;

        "
        );
      }
      else if ( ShaderPhase.Fragment == context.phase )
      {
        // The fragment line is indented by two spaces before the line breaks are applied. It
        // scales AO by the value carried over from the vertex phase.
        return ShaderGenerationModule.ToCode( RegexUtility.LineBreaks( RegexUtility.Indent( "AO *= vertexWindAO;", "  ", true ) ) ); 
      }
      
      return null;
    }
    
   
    
    
  }
}
