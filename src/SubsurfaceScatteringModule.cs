/*
 * Configures a texture-driven subsurface scattering module for generated shaders. The constructor
 * fixes the SSS_STRENGTH target, sRGB sampling and the red-channel source, and GrabValues copies
 * the exported settings into inherited fields. When transmittance is enabled, AddVariables
 * declares depth and boost uniforms, and GetVariants appends fragment code that writes a white
 * color and those uniforms into the transmittance variables. Both methods test useTransmittance,
 * so the uniforms are declared exactly when code referencing them is emitted.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class SubsurfaceScatteringModule:TextureModule
  {
    /// <summary>
    /// These names are used both where the uniforms are declared in AddVariables and where they are
    /// read in GetVariants, so a mismatch would reference an undeclared shader identifier.
    /// </summary>
    private static readonly string DepthUniform = "subsurfaceScatteringTransmittanceDepth";
    private static readonly string BoostUniform = "subsurfaceScatteringTransmittanceBoost";

    [Export]
    public bool skinMode;
    [Export]
    public TextureDefault textureDefault;
    [Export]
    public AssignmentType assignmentType;

    [Export]
    public TextureFilter filter = TextureFilter.Linear_MipMap_Anisotropic;
    [Export]
    public bool useScale = true;

    [Export]
    public TransmittanceMode transmittanceMode = TransmittanceMode.Set_Transmittance;

    [Export]
    public bool repeat = true;

    [Export]
    public string uvChannel = "UV";

    /// <summary>
    /// False only for No_Transmittance, so Set and Offset modes both produce the uniforms and the
    /// fragment code.
    /// </summary>
    public bool useTransmittance => transmittanceMode != TransmittanceMode.No_Transmittance;

    public enum TransmittanceMode
    {
       No_Transmittance,
       Set_Transmittance,
       Offset_Transmittance
    }
    
    public SubsurfaceScatteringModule()
    {
      _domainName = "subsurfaceScattering";
      _domainScaleName = "subsurfaceScattering";
      _domainValueName = "subsurfaceScattering";
      _target = "SSS_STRENGTH";
      _srgb = true;
      _type = TextureChannelType.ONE;
      _channelSource = TextureChannelSource.R;

    }
    public override void GrabValues()
    {
      _domainMode = useScale ? DomainMode.Texture_Scale : DomainMode.Texture;

      _textureFilter = filter;
      _repeat = repeat;
      _textureDefault  = textureDefault;
      _uvChannel = uvChannel;
      _assignmentType = assignmentType;

    }

    public override string AddVariables()
    {
      if ( ! useTransmittance )
      {
        return "";
      }

      string depthUniform = ShaderGenerationModule.Uniform( DepthUniform, 0.1f, 0, 24);
      string boostUniform = ShaderGenerationModule.Uniform( BoostUniform, 0.0f, 0.0f, 1.0f);

      return "\n" + depthUniform + "\n" + boostUniform;
    }

    public override List<ShaderVariant> GetVariants( ShaderGenerationContext context)
    {
      List<ShaderVariant> variants = base.GetVariants( context );

      if ( !useTransmittance )
      {
        return variants;
      }
   
      if ( ShaderPhase.Fragment == context.phase )
      {
        // Set_Transmittance overwrites with "=" and Offset_Transmittance accumulates with "+=".
        // For example, in Offset mode the depth line becomes the depth variable followed by "+=
        // subsurfaceScatteringTransmittanceDepth;".
        string setOrAdd = transmittanceMode == TransmittanceMode.Set_Transmittance ? " = " : " += ";
        
        string colorCode = (
          ShaderCodeVariable.SSS_TRANSMITTANCE_COLOR.variableName + setOrAdd + 
          "vec4(1.0);" 
        );

        
        string depthCode = (
          ShaderCodeVariable.SSS_TRANSMITTANCE_DEPTH.variableName + setOrAdd + 
          DepthUniform + ";" 
        );

        string boostCode = (
          ShaderCodeVariable.SSS_TRANSMITTANCE_BOOST.variableName + setOrAdd + 
          BoostUniform + ";" 
        );

        string code = (
          "\n  " + colorCode +
          
          "\n  " + depthCode +

          "\n  " + boostCode +
          
          "\n\n"
        );
        
        // The transmittance lines are added to the base variants rather than replacing them. Other
        // phases return the base variants unchanged.
        return ShaderVariant.CombineVariants( variants, ShaderGenerationModule.ToVariants( ShaderGenerationModule.ToCode( code ) ) );
      }
    
  
      return variants;
    }
  }
}
