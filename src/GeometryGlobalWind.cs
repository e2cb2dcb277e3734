/*
 * Emits wind shader snippets driven by project-wide global uniforms, one piece for each
 * ShaderPhase asked for through GetGeometryCode: the Wind library include, a Wind uniform group, a
 * vertex call to applyGlobalWind and a fragment line. The varying vertexWindAO links the vertex
 * and fragment parts. The rj_ noise texture, position, direction and speed are global uniforms, so
 * Godot takes their values from the project's shader globals rather than from each material.
 */
using Godot;
using System;
using System.Collections.Generic;



namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class GeometryGlobalWind:GeometryModifier
  {
    public override List<ShaderCode> GetGeometryCode( ShaderGenerationContext context, int offsetIndex )
    {
      // Every name emitted below is fixed, so a second instance would declare the same uniforms
      // and varying again; any index but 0 throws.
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
        
        uniform float windMaxStrength = 1;
        uniform float windMaxRotation = 1;
        uniform float windStrengthCurve:hint_range(0,1) = 0.5f;
        uniform float windStart = 0;
        uniform float windEnd = 1;
        uniform float windWeightCurve:hint_range(0,1) = 0.5f;
        uniform float windHeightCompensation :hint_range(0,1) = 0.5f;
        uniform float windNormalBending :hint_range(0,1) = 0.1f;
        uniform float windOcclusionAmount = 0;
        global uniform sampler2D rj_GlobalWindNoiseTexture;
        global uniform vec2 rj_GlobalWindPosition;
        global uniform vec2 rj_GlobalWindDirection;
        global uniform float rj_GlobalWindSpeed;   
        varying float vertexWindAO;
        " ); 
      }
      else if ( ShaderPhase.Vertex == context.phase )
      {
        // cachedVertexWindAO starts at 0.0, is passed to applyGlobalWind, and is then copied into
        // the varying so that the fragment phase can read it.
        return  ShaderGenerationModule.ToInnerBlock( "Wind" , @"

        float cachedVertexWindAO = 0.0;

        applyGlobalWind(
          MODEL_MATRIX,
          VERTEX,
          NORMAL,
          cachedVertexWindAO,
          windOcclusionAmount,
          rj_GlobalWindNoiseTexture,
          rj_GlobalWindPosition,
          rj_GlobalWindDirection,
          rj_GlobalWindSpeed,
          windMaxStrength,
          windMaxRotation,
          windStrengthCurve,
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
        return ShaderGenerationModule.ToCode( RegexUtility.LineBreaks( RegexUtility.Indent( "AO *= vertexWindAO;", "  ", true ) ) ); 
      }
      
      // Phases with no wind code, and any unlisted phase, get null.
      return null;
    }
    
   
    
    
  }
}
