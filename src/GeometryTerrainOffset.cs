using Godot;
using System;
using System.Collections.Generic;



namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class GeometryTerrainOffset:GeometryModifier
  {
    public override List<ShaderCode> GetGeometryCode( ShaderGenerationContext context, int offsetIndex )
    {
      

      // The terrain uniforms and block carry no suffix. A second instance, or a shape deformer
      // before it, would declare the same uniforms again, so only index 0 is allowed.
      if ( offsetIndex != 0 )
      {
        throw new Exception( "Unique component, can't be used multiple times" );
      }
      if ( ShaderPhase.Includes == context.phase )
      {
        return ShaderGenerationModule.IncludeFromLibrary( "Terrain" );
      }
      else if ( ShaderPhase.Variables == context.phase )
      {
        return AsUniformGroup( "Terrain", @"
        uniform sampler2D terrainHeightMap;
        uniform vec2 terrainCenterXZ = vec2( 0.0, 0.0 );
        uniform vec2 terrainSizeXZ = vec2( 100.0, 100.0 );
        uniform float terrainMinHeight = 0.0;
        uniform float terrainMaxHeight = 100.0;
        " ); 
      }
      else if ( ShaderPhase.Vertex == context.phase )
      {
        // addTerrainOffset receives VERTEX with the model matrix, so the lift is computed from the
        // vertex's world XZ position inside the terrainCenterXZ/terrainSizeXZ area.
        return  ShaderGenerationModule.ToInnerBlock( "Terrain" , @" 
        addTerrainOffset( 
          MODEL_MATRIX, 
          VERTEX, 
          terrainHeightMap,
          terrainCenterXZ,
          terrainSizeXZ,
          terrainMinHeight,
          terrainMaxHeight
        );
        
        "
        );
      } 
      
      // Phases other than Includes, Variables and Vertex contribute nothing.
      return null;
    }

    /// <summary>
    /// Shape deformers emit the same unsuffixed terrain code, so both count as one type.
    /// </summary>
    public override bool IsSameType( GeometryModifier modifier )
    {
      return modifier is GeometryShapeDeformer || modifier is GeometryTerrainOffset;
    }
    
   
    
    
  }
}
