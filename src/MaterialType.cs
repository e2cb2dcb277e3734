/*
 * Captures a material's rendering setup as plain data, either the shader of a ShaderMaterial or
 * the render-state flags of a StandardMaterial3D. The From overloads build a descriptor from a
 * material or from another descriptor. Equals compares two descriptors, while EqualsTo compares a
 * descriptor against a live StandardMaterial3D. ApplyTo writes the stored flags back onto a
 * StandardMaterial3D. isStandard records which kind of material the descriptor describes, and it
 * decides whether the shader or the flags take part in a comparison.
 */
using Godot;

namespace Welnevio;

public class MaterialType
{

  public Shader shader;
  /// <summary>
  /// Starts as Any; From sets it to True for standard materials and False for shader materials.
  /// </summary>
  public Trillean isStandard = Trillean.Any;
 
  /// <summary>
  /// These flags are used only for standard materials; descriptors built from a ShaderMaterial keep
  /// their default values.
  /// </summary>
  public BaseMaterial3D.TransparencyEnum transparency;
  public BaseMaterial3D.BlendModeEnum blendMode;
  public BaseMaterial3D.CullModeEnum cullMode;
  public BaseMaterial3D.DepthDrawModeEnum depthDrawMode;
  public bool noDepthTest;
 
  public BaseMaterial3D.ShadingModeEnum shadingMode;
  public BaseMaterial3D.DiffuseModeEnum diffuseMode;
  public BaseMaterial3D.SpecularModeEnum specularMode;
  public bool disableAmbientLight;
  public bool disableFog;

  /// <summary>
  /// isStandard must match exactly, so Any equals only Any. When both are False only the shader
  /// counts, so two shader descriptors with different flags still compare equal. For True or Any
  /// every flag must match and the shader is ignored.
  /// </summary>
  public bool Equals( MaterialType materialType )
  {
    if ( this.isStandard != materialType.isStandard )
    {
      return false;
    }

    if ( this.isStandard == Trillean.False )
    {
      return this.shader == materialType.shader;
    }

    if ( transparency != materialType.transparency )
    {
      return false;
    }
    
    if ( blendMode != materialType.blendMode )
    {
      return false;
    }

    if ( cullMode != materialType.cullMode )
    {
      return false;
    }
    
    if ( depthDrawMode != materialType.depthDrawMode )
    {
      return false;
    }
    
    if ( noDepthTest != materialType.noDepthTest )
    {
      return false;
    }
    
    if ( shadingMode != materialType.shadingMode )
    {
      return false;
    }
    
    if ( diffuseMode != materialType.diffuseMode )
    {
      return false;
    }
    
    if ( specularMode != materialType.specularMode )
    {
      return false;
    }
    
    if ( disableAmbientLight != materialType.disableAmbientLight )
    {
      return false;
    }

    if ( disableFog != materialType.disableFog )
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Only a StandardMaterial3D can match; a ShaderMaterial or any other material gives false.
  /// </summary>
  public bool EqualsTo( Material materialType  )
  {
    return materialType is StandardMaterial3D sm3d && EqualsTo( sm3d );
  }

  /// <summary>
  /// The flags are compared against the material's own properties; the shader field plays no part.
  /// Whether the check can pass at all first depends on what TrilleanLogic.Matches returns for
  /// isStandard.
  /// </summary>
  public bool EqualsTo( StandardMaterial3D materialType )
  {
    if ( !TrilleanLogic.Matches( isStandard, true, true ) )
    {
      return false;
    }

    if ( transparency != materialType.Transparency )
    {
      return false;
    }
    
    if ( blendMode != materialType.BlendMode )
    {
      return false;
    }

    if ( cullMode != materialType.CullMode )
    {
      return false;
    }
    
    if ( depthDrawMode != materialType.DepthDrawMode )
    {
      return false;
    }
    
    if ( noDepthTest != materialType.NoDepthTest )
    {
      return false;
    }
    
    if ( shadingMode != materialType.ShadingMode )
    {
      return false;
    }
    
    if ( diffuseMode != materialType.DiffuseMode )
    {
      return false;
    }
    
    if ( specularMode != materialType.SpecularMode )
    {
      return false;
    }
    
    if ( disableAmbientLight != materialType.DisableAmbientLight )
    {
      return false;
    }

    if ( disableFog != materialType.DisableFog )
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Overwrites every field of this instance, including isStandard and shader, so the result
  /// compares equal to the source under Equals.
  /// </summary>
  public void CopyFrom( MaterialType materialType )
  {
    this.isStandard = materialType.isStandard;
    this.shader = materialType.shader;
    transparency = materialType.transparency;
    
    blendMode = materialType.blendMode;

    cullMode = materialType.cullMode;
    
    depthDrawMode = materialType.depthDrawMode;
    
    noDepthTest = materialType.noDepthTest;
    
    shadingMode = materialType.shadingMode;
    
    diffuseMode = materialType.diffuseMode;
    
    specularMode = materialType.specularMode;
    
    disableAmbientLight = materialType.disableAmbientLight;

    disableFog = materialType.disableFog;
  }  

  public override string ToString()
  => JSON.StringifyObject( this );

  /// <summary>
  /// A StandardMaterial3D goes to the standard overload; any other material goes through an as cast
  /// to the ShaderMaterial overload.
  /// </summary>
  public static MaterialType From( Material material )
  {
    if ( material is StandardMaterial3D sm3d )
    {
      return From( sm3d );
    }

    return From( material as ShaderMaterial );
  }

  /// <summary>
  /// Only isStandard and the shader are set; the flags stay at their default enum values.
  /// </summary>
  public static MaterialType From( ShaderMaterial shaderMaterial )
  => new MaterialType()
  {
    isStandard = Trillean.False,
    shader = shaderMaterial.Shader
  };

  /// <summary>
  /// The shader field stays null for descriptors built this way.
  /// </summary>
  public static MaterialType From( StandardMaterial3D standardMaterial3D )
  => new MaterialType()
  {
    isStandard = Trillean.True,
    transparency = standardMaterial3D.Transparency,
    blendMode = standardMaterial3D.BlendMode,
    cullMode = standardMaterial3D.CullMode,
    depthDrawMode = standardMaterial3D.DepthDrawMode,
    noDepthTest = standardMaterial3D.NoDepthTest,
    shadingMode = standardMaterial3D.ShadingMode,
    diffuseMode = standardMaterial3D.DiffuseMode,
    specularMode = standardMaterial3D.SpecularMode,
    disableAmbientLight = standardMaterial3D.DisableAmbientLight,
    disableFog = standardMaterial3D.DisableFog
  };


  /// <summary>
  /// Builds a fresh descriptor holding the same values, so later changes to either one do not
  /// affect the other.
  /// </summary>
  public static MaterialType From( MaterialType materialType )
  => new MaterialType()
  {
    isStandard = materialType.isStandard,
    shader = materialType.shader,
    transparency = materialType.transparency,
    blendMode = materialType.blendMode,
    cullMode = materialType.cullMode,
    depthDrawMode = materialType.depthDrawMode,
    noDepthTest = materialType.noDepthTest,
    shadingMode = materialType.shadingMode,
    diffuseMode = materialType.diffuseMode,
    specularMode = materialType.specularMode,
    disableAmbientLight = materialType.disableAmbientLight,
    disableFog = materialType.disableFog
  };

  /// <summary>
  /// Writes back only the flags; isStandard and shader are not touched. After ApplyTo, building a
  /// descriptor from the target with From gives the same flags as this one.
  /// </summary>
  public void ApplyTo( StandardMaterial3D standardMaterial3D )
  {
    standardMaterial3D.Transparency = transparency;
    standardMaterial3D.BlendMode = blendMode;
    standardMaterial3D.CullMode = cullMode;
    standardMaterial3D.DepthDrawMode = depthDrawMode;
    standardMaterial3D.NoDepthTest = noDepthTest;
    standardMaterial3D.ShadingMode = shadingMode;
    standardMaterial3D.DiffuseMode = diffuseMode;
    standardMaterial3D.SpecularMode = specularMode;
    standardMaterial3D.DisableAmbientLight = disableAmbientLight;
    standardMaterial3D.DisableFog = disableFog;
  }
}
