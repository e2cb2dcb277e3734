using Godot;
using System.Collections.Generic;



namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class GeometryShapeDeformer:GeometryModifier
  {
    [Export]
    public Shape shape = Shape.Sphere;
    
    /// <summary>
    /// Emits the same terrain includes, uniforms and vertex call as GeometryTerrainOffset. The
    /// shape field is not read here.
    /// </summary>
    public override List<ShaderCode> GetGeometryCode( ShaderGenerationContext context, int offsetIndex )
    {
      // Only the first terrain modifier (deformer or terrain offset) emits code. Every emitted name
      // is unsuffixed, so all instances share the "Terrain" uniform group.
      if ( offsetIndex > 0 )
      {
        return null;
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
    /// Terrain offsets emit the same unsuffixed terrain code, so both count as one type.
    /// </summary>
    public override bool IsSameType( GeometryModifier modifier )
    {
      return modifier is GeometryShapeDeformer || modifier is GeometryTerrainOffset;
    }

    public enum Shape{ Sphere, Capsule, Round_Cone };
    
    
  }
}
