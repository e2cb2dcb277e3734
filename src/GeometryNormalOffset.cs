/*
 * Pushes each vertex along its normal, emitting different shader code for Object and World mode.
 * GetGeometryCode picks the mode, and each mode returns uniforms in the Variables phase and a
 * vertex block in the Vertex phase. The emitted uniform and local names all carry the suffix from
 * GetSuffix(offsetIndex), so instances whose suffixes differ do not collide. With
 * textureScaleEnabled, the offset is also multiplied by the red channel of a sampled texture.
 */
using Godot;
using System;
using System.Linq;
using System.Collections.Generic;



namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class GeometryNormalOffset:GeometryModifier
  {
    /// <summary>
    /// IsSameType compares this value, so an Object instance and a World instance are counted as
    /// different types.
    /// </summary>
    [Export]
    public Mode mode = Mode.Object;
    
    [ExportGroup("Texture")]
    [Export]
    public bool textureScaleEnabled = false;
    /// <summary>
    /// Inserted into the GLSL as written, so it must be a vec2 expression that the vertex function
    /// can read, such as "UV".
    /// </summary>
    [Export]
    public string textureUVChannel = "UV";
    [Export]
    public bool textureRepeat = true;
    [Export]
    public TextureModule.TextureFilter textureFilter = TextureModule.TextureFilter.Linear_MipMap_Anisotropic;
    
    public override bool IsSameType( GeometryModifier modifier )
    {
      return modifier is GeometryNormalOffset m && m.mode == mode;
    }
    
    public override List<ShaderCode> GetGeometryCode( ShaderGenerationContext context, int offsetIndex )
    {
      if ( Mode.Object == mode )
      {
        return ObjectNormal( context, offsetIndex );
      }
      else if ( Mode.World == mode )
      {
        return WorldNormal( context, offsetIndex );
      }
      
      return null;
    }
    
    private List<ShaderCode> ObjectNormal( ShaderGenerationContext context, int offsetIndex )
    {
      // The suffix is used on every uniform and local name in the code below. This keeps a second
      // Object-mode instance from redeclaring the first one's names.
      string modifierSuffix = GetSuffix( offsetIndex );
      
      if ( ShaderPhase.Variables == context.phase )
      {
        List<String> samplerParams = new List<String>();
        // With hint_default_white, a texture left unset samples as 1.0, so the .r multiplier does
        // not change the offset.
        samplerParams.Add("hint_default_white");
        samplerParams.Add( textureRepeat ? "repeat_enable" : "repeat_disable");
        // The enum name is lowercased and prefixed, so Linear_MipMap_Anisotropic becomes
        // filter_linear_mipmap_anisotropic.
        samplerParams.Add("filter_" + textureFilter.ToString().ToLower() ); 

        var samplerCode = ShaderGenerationModule.UniformSampler( "objectNormalOffsetTexture" + modifierSuffix , Lists.Join( samplerParams, ", " ) );

        // Here and at 162, the sampler declaration and the code that samples it are cleared
        // together. If only one were cleared, the shader would reference a sampler that does not
        // exist.
        if ( textureScaleEnabled == false ) { samplerCode = ""; }
        
        return AsUniformGroup( "ObjectNormalOffset" + modifierSuffix, $@"
        uniform float objectNormalOffset{modifierSuffix} = 0.1;
        {samplerCode}
        
        " );
      }
      else if ( ShaderPhase.Vertex == context.phase )
      {
        var modifierCode = $@"
        float sampledObjectNormalOffset{modifierSuffix} = texture( objectNormalOffsetTexture{modifierSuffix}, {textureUVChannel} ).r;
        objectNormalOffsetAmount{modifierSuffix} *= sampledObjectNormalOffset{modifierSuffix};
        ";

        if ( textureScaleEnabled == false ) { modifierCode = ""; }
        
        // The doubled braces emit literal braces, which scope the locals. The offset is added in
        // local space, e.g. offset 0.1 with a sampled 0.5 moves VERTEX 0.05 along NORMAL.
        return ShaderGenerationModule.ToInnerBlock( "ObjectNormalOffset" + modifierSuffix , $@" 
        
        {{

        float objectNormalOffsetAmount{modifierSuffix} = objectNormalOffset{modifierSuffix};
        {modifierCode}
        VERTEX += NORMAL * objectNormalOffsetAmount{modifierSuffix};

        }}
        " );
      }
      
      return null;
    }
    
    private List<ShaderCode> WorldNormal( ShaderGenerationContext context, int offsetIndex )
    {
      string modifierSuffix = GetSuffix( offsetIndex );
      
      if ( ShaderPhase.Includes == context.phase )
      {
        // Only World mode asks for the transform library include. Object mode's code calls no
        // helper functions.
        return ShaderGenerationModule.IncludeTransformLibrary();
      }
      else if ( ShaderPhase.Variables == context.phase )
      {
        List<String> samplerParams = new List<String>();
        samplerParams.Add("hint_default_white");
        samplerParams.Add( textureRepeat ? "repeat_enable" : "repeat_disable");
        samplerParams.Add("filter_" + textureFilter.ToString().ToLower() ); 

        var samplerCode = ShaderGenerationModule.UniformSampler( "worldNormalOffsetTexture" + modifierSuffix , Lists.Join( samplerParams, ", " ) );
    
        if ( textureScaleEnabled == false ) { samplerCode = ""; }
        
        return AsUniformGroup( "WorldNormalOffset" + modifierSuffix, $@"
        uniform float worldNormalOffsetScale{modifierSuffix} = 1.0;
        uniform float worldNormalWorldOffset{modifierSuffix} = 0.1;
        uniform float worldNormalViewOffset{modifierSuffix} = 0.1;
        uniform float worldNormalScaleType{modifierSuffix}:hint_range( 0.0, 1.0 ) = 1.0;
        {samplerCode}
        
        " );
      }
      else if ( ShaderPhase.Vertex == context.phase )
      {
        var modifierCode = $@"
        float sampledWorldNormalOffset{modifierSuffix} = texture( worldNormalOffsetTexture{modifierSuffix}, {textureUVChannel} ).r;
        worldNormalOffsetAmount{modifierSuffix} *= sampledWorldNormalOffset{modifierSuffix};
        ";

        if ( textureScaleEnabled == false ) { modifierCode = ""; }
        
        // The amount blends a fixed offset with one that grows with camera distance, weighted by
        // worldNormalScaleType. With world offset 0.1, view offset 0.1 and a distance of 20, a
        // scale type of 0 gives 0.1, 1 gives 2.0 and 0.5 gives 1.05. The normal is taken to world
        // space, scaled, and brought back to local space before it is added. The unsuffixed
        // vertexDistance, worldNormal and localNormal sit inside the emitted braces, which keeps
        // their scope local.
        return ShaderGenerationModule.ToInnerBlock( "WorldNormalOffset" + modifierSuffix , $@" 
        
        {{

        float vertexDistance = length( localToWorld( VERTEX, MODEL_MATRIX ) - CAMERA_POSITION_WORLD );
        float worldNormalOffsetAmount{modifierSuffix} = mix( worldNormalWorldOffset{modifierSuffix}, vertexDistance * worldNormalViewOffset{modifierSuffix}, worldNormalScaleType{modifierSuffix} );

        {modifierCode}
        
        
        vec3 worldNormal = localToWorldDirection( NORMAL, MODEL_MATRIX ) * worldNormalOffsetAmount{modifierSuffix} * worldNormalOffsetScale{modifierSuffix};
        vec3 localNormal = worldToLocalDirection( worldNormal, MODEL_MATRIX );

        VERTEX += localNormal;

        }}
        " );
      }
      
      return null;
    }
    
    public enum Mode{ Object, World};
  }
}
