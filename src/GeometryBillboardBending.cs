/*
 * Emits billboard-bending shader code that may appear only once per geometry module: it includes
 * the billboard library, declares a BillboardBending uniform group, and in the vertex phase passes
 * VERTEX, camera data, the matrices, the bending uniforms and a wind direction to the library
 * call.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool, GlobalClass]
public partial class GeometryBillboardBending:GeometryModifier
{  
  public override List<ShaderCode> GetGeometryCode( ShaderGenerationContext context, int offsetIndex )
    {
      // An offset above zero means an earlier modifier of the same type precedes this one, so
      // generation stops with an exception.
      if( offsetIndex != 0 ) 
      {
        throw new System.Exception( "Unique component, can't be used multiple times" );
      }

      if( ShaderPhase.Includes == context.phase )
        { 
          return IncludeBillboardLibrary();
        }
        
      if( ShaderPhase.Variables == context.phase )
        {
          return AsUniformGroup
          (
              "BillboardBending",
              @"
        uniform float billboardBendingAmount;
        uniform float billboardBendingMaxAmount;
        uniform float billboardBendingEdgeScale:hint_range(0,2) = 0.5;
        uniform float billboardBendingMinY = 0.0;
        uniform float billboardBendingMaxY = 0.25;
        "
          );
        }

      if( ShaderPhase.Vertex == context.phase )
        {
          // The 2D wind vector is lifted onto the horizontal plane: its x stays x and its y
          // becomes z, with y set to 0.
          return ToInnerBlock
          (
              "BillboadBending",
              @" 
        applyBillboardBendingWithDirection( 
          VERTEX, 
          CAMERA_DIRECTION_WORLD, 
          CAMERA_POSITION_WORLD,
          MODEL_MATRIX,
          VIEW_MATRIX,
          PROJECTION_MATRIX,
          INV_VIEW_MATRIX,
          billboardBendingAmount,
          billboardBendingMaxAmount,
          billboardBendingEdgeScale,
          billboardBendingMinY,
          billboardBendingMaxY,
          vec3( rj_GlobalWindDirection.x, 0.0, rj_GlobalWindDirection.y )
        );
        
        "
          );
        }

      // Other phases return null, which GeometryModule skips.
      return null;
    }
}
