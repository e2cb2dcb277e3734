using System;
using Godot;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public abstract partial class TextureModule:
  ShaderGenerationModule
  {
      

    /// <summary>
    /// Chooses the swizzle for the sampled vec4 in the fragment line. RGB appends ".rgb", ONE
    /// appends one component picked by _channelSource, and RGBA and SCALAR append nothing.
    /// </summary>
    public enum TextureChannelType
    {
      RGBA,
      RGB,
      ONE,
      SCALAR
    }

    /// <summary>
    /// Default-value hint for the sampler uniform. None adds no default hint, and the choice is
    /// ignored entirely when _normal is set.
    /// </summary>
    public enum TextureDefault
    {
      White,
      Black,
      None
    }

    /// <summary>
    /// GetTextureHints lowercases each name and prefixes "filter_". For example,
    /// Linear_MipMap_Anisotropic becomes "filter_linear_mipmap_anisotropic", so member names must
    /// match the shader hint spelling.
    /// </summary>
    public enum TextureFilter
    {
        Nearest,
        Nearest_MipMap,
        Nearest_MipMap_Anisotropic,
        Linear,
        Linear_MipMap,
        Linear_MipMap_Anisotropic
    }

    public enum TextureChannelSource
    {
      R,
      G,
      B,
      A
    }

    /// <summary>
    /// Decides which uniforms are declared and how the fragment assignment is built. Value uses
    /// only a float uniform and Texture only the sampler. The three Texture_Scale modes add a
    /// scale, then either an added offset or a multiplied intensity.
    /// </summary>
    public enum DomainMode
    {
        Value,
        Texture,
        Texture_Scale,
        Texture_Scale_Offset,
        Texture_Scale_Intensity
    }


    public enum IncludeMode
    {
      Inline,
      Optional_via_Bool,
      Condtional_Define,
      Variant
    }

    /// <summary>
    /// assignmentOperator turns this into the GLSL operator for the target and scale-target lines,
    /// while the clamp line always uses plain "=".
    /// </summary>
    public enum AssignmentType
    {
      Set,
      Add,
      Subtract,
      Multiply,
      Divide
    }



    public TextureChannelType _type = Welnevio.TextureModule.TextureChannelType.RGBA;
    public TextureChannelSource _channelSource = TextureChannelSource.R;
    /// <summary>
    /// When true, the scale uniform is declared as a float even if scaleType asks for a color.
    /// </summary>
    public bool is1D => _type == TextureChannelType.ONE;

    /// <summary>
    /// Base name from which the sampler uniform (plus "Texture"), the uniform group key and the
    /// sampled local name are all derived.
    /// </summary>
    public string _domainName;
    public string _domainValueName;
    public string _domainScaleName;
    public string _domainOffsetName;
    public string _domainIntensityName;

    /// <summary>
    /// Left-hand side of the generated assignment, and also the argument and destination of clamp01
    /// when _clamp is set.
    /// </summary>
    public string _target;
    /// <summary>
    /// Read only in Texture_Scale mode. When non-empty, the scale uniform is assigned here on its
    /// own instead of being multiplied into _target.
    /// </summary>
    public string _scaleTarget;
    public IncludeMode _includeMode = IncludeMode.Inline;
    /// <summary>
    /// Inserted verbatim as the coordinate argument of texture() in the fragment code.
    /// </summary>
    public string _uvChannel;
    public bool _srgb = false;
    public bool _normal = false;
    public bool _repeat = true;
    public DomainMode _domainMode = DomainMode.Texture_Scale_Offset;
    
    /// <summary>
    /// Default, minimum and maximum for each float uniform. The scale range applies only when the
    /// scale is declared as a float, not as a color.
    /// </summary>
    public float domainOffsetDefault = 0;
    public float domainOffsetMin = -1;
    public float domainOffsetMax = 1;
    public float domainIntensityDefault = 1;
    public float domainIntensityMin = 0;
    public float domainIntensityMax = 20;
    public float domainValueDefault = 0.5F;
    public float domainValueMin = 0;
    public float domainValueMax = 1;
    public float domainScaleDefault = 1;
    public float domainScaleMin = 0;
    public float domainScaleMax = 1;
    /// <summary>
    /// Makes GetVariants return the math library include in the Includes phase and append a clamp01
    /// line after the assignment.
    /// </summary>
    public bool _clamp = false;

    public AssignmentType _assignmentType = AssignmentType.Set;
    
    /// <summary>
    /// SCALAR, or the is1D case, declares a float scale uniform; any other value declares a color
    /// uniform from scaleColor. RGB and ONE also add a swizzle to the scale in the fragment
    /// expression.
    /// </summary>
    public TextureChannelType scaleType = TextureChannelType.SCALAR;
    public Color scaleColor = Godot.Colors.White;
    public TextureDefault _textureDefault = TextureDefault.White;
    public TextureFilter _textureFilter = TextureFilter.Linear_MipMap_Anisotropic;


    /// <summary>
    /// For example, SetDomainNames("rough") sets the base, scale and value names to "rough", the
    /// offset to "roughOffset" and the intensity to "roughIntensity". Scale and value can share one
    /// name because Value mode declares no scale uniform and the other modes declare no value
    /// uniform.
    /// </summary>
    public void SetDomainNames( string name, 
                                    bool scale = true,
                                    bool value = true,
                                    bool offset = true,
                                    bool intensity = true)
    {
        _domainName = name;
        
        if( scale)
        {
            _domainScaleName = name;
        }

        if( value)
        {
            _domainValueName = name;
        }

        if( offset)
        {
            _domainOffsetName = name + "Offset";
        }

        if( intensity)
        {
            // Offset and intensity get a suffix. Scale and value take the bare name, and a
            // false flag leaves that field as it was, which may still be null.
            _domainIntensityName = name + "Intensity";
        }       
    }
    
    /// <summary>
    /// Any value other than Add, Subtract, Multiply or Divide falls back to " = ". The surrounding
    /// spaces let callers concatenate it directly between operands.
    /// </summary>
    public string assignmentOperator
    { 
      get 
      {

        if( AssignmentType.Add == _assignmentType)
        {
          return " += ";
        }
        else if( AssignmentType.Subtract == _assignmentType)
        {
          return " -= ";
        }
        else if( AssignmentType.Multiply == _assignmentType)
        {
          return " *= ";
        }
        else if( AssignmentType.Divide == _assignmentType)
        {
          return " /= ";
        }  

        return " = " ;
      }
    }
    
    /// <summary>
    /// Called at the start of every GetVariants call, before any phase check, so overrides can
    /// refresh fields before code is generated.
    /// </summary>
    public virtual void GrabValues()
    {
    }

    /// <summary>
    /// Text appended after this module's own uniforms, inside the same uniform group, in the
    /// Variables phase.
    /// </summary>
    public virtual string AddVariables()
    {
        return "";
    }


    /// <summary>
    /// Name of the vec4 local holding the texture sample, used both where it is declared and where
    /// it is read in the assignment.
    /// </summary>
    public string GetSampledName()
    {
      return Text.ExtendVariableName( "sampled", _domainName );
      
    }

    /// <summary>
    /// Example: srgb true, normal false, repeat true, Linear and White give "source_color",
    /// "hint_default_white", "repeat_enable", "filter_linear", in that order.
    /// </summary>
    public static List<string> GetTextureHints( 
                                                  bool srgb,
                                                  bool normal,
                                                  bool repeat,
                                                  TextureFilter filter,
                                                  TextureDefault textureDefault )
    {
      var l = new List<string>();
      if( srgb)
      {
        l.Add( "source_color");
      }

      // A normal hint takes the place of the default hint, so textureDefault has no effect for
      // normal maps.
      if( normal)
      {

        l.Add( "hint_normal");
      }
      else if( TextureDefault.None != textureDefault)
      {
        l.Add( TextureDefault.Black == textureDefault ? "hint_default_black" : "hint_default_white" );
      }

      l.Add( repeat ? "repeat_enable" : "repeat_disable" );
      l.Add( "filter_" + filter.ToString().ToLower() );


      return l;
    }

    public override List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
      GrabValues();

      // Checked before the phase branches. When _clamp is false, the Includes phase falls through
      // every branch and gets null.
      if( _clamp && ShaderPhase.Includes == context.phase)
      {
        return ToVariants( IncludeMathLibrary());  
      }
  
      if( ShaderPhase.Variables == context.phase )
      {
        string key = _domainName;
        
        string valueStuff = "";
        string textureStuff = "";
        

        // The sampler text is kept separate and joined after all value uniforms, so the scale,
        // offset or intensity uniforms come first in the group.
        if( _domainMode != DomainMode.Value)
        {
          var hints = GetTextureHints(  _srgb,
                                        _normal,
                                        _repeat, 
                                        _textureFilter,
                                        _textureDefault );

          textureStuff = Welnevio.ShaderGenerationModule.UniformSampler( _domainName + "Texture", Lists.Join( hints,", " ) );

          // Plain Texture mode declares only the sampler; the three scale modes also declare the
          // scale uniform here.
          if( _domainMode != DomainMode.Texture)
          {         

            if( is1D)
            {
              valueStuff += Welnevio.ShaderGenerationModule.Uniform( _domainScaleName, domainScaleDefault, domainScaleMin, domainScaleMax);
            }
            else if( TextureChannelType.SCALAR == scaleType)
            {
              valueStuff += Welnevio.ShaderGenerationModule.Uniform( _domainScaleName, domainScaleDefault, domainScaleMin, domainScaleMax);
            }
            else
            {         
              valueStuff += Welnevio.ShaderGenerationModule.Uniform( _domainScaleName, scaleColor );
            }

            valueStuff +="\n";
          }
          

        }
          
        if( _domainMode == DomainMode.Value)
        {
          valueStuff += Welnevio.ShaderGenerationModule.Uniform( _domainValueName, domainValueDefault, domainValueMin, domainValueMax);
        }
        else if( _domainMode == DomainMode.Texture_Scale_Offset)
        {
          valueStuff +="\n";
          valueStuff += Welnevio.ShaderGenerationModule.Uniform( _domainOffsetName, domainOffsetDefault, domainOffsetMin, domainOffsetMax);
          valueStuff +="\n";
        }
        else if( _domainMode == DomainMode.Texture_Scale_Intensity)
        {
          valueStuff +="\n";
          valueStuff += Welnevio.ShaderGenerationModule.Uniform( _domainIntensityName, domainIntensityDefault, domainIntensityMin, domainIntensityMax);
          valueStuff +="\n";
        }
        
        string variables = valueStuff + textureStuff;
        
        variables += AddVariables();

        return ToVariants( AsUniformGroup( key, variables ));
      }

      if( ShaderPhase.Fragment == context.phase )
      {
        // Lists every DomainMode member, so any defined mode enters this branch.
        if(     DomainMode.Value == _domainMode
             || DomainMode.Texture == _domainMode
             || DomainMode.Texture_Scale == _domainMode
             || DomainMode.Texture_Scale_Offset == _domainMode 
             || DomainMode.Texture_Scale_Intensity == _domainMode )
        {
          // Must match the sampler name declared in the Variables phase, which also appends
          // "Texture" to _domainName.
          var samplerName = _domainName + "Texture";

          var lines = new List<string>();
          var sampledName = GetSampledName();

          // Built in every mode, but added to the output only when a sampler exists.
          var sampled = "vec4 " + sampledName + " = texture( " + samplerName + ", " + _uvChannel + " );";

          // Value mode has no sampler: its target is written from the value uniform.
          if( DomainMode.Value != _domainMode )
          {
            lines.Add( sampled);
          }

          var sampleSelect = "";

          if( TextureChannelType.RGB == _type)
          {
            sampleSelect = ".rgb";
          }
          else if( TextureChannelType.ONE == _type)
          {
            sampleSelect = _channelSource == TextureChannelSource.R ? ".r" 
                      : ( TextureChannelSource.G == _channelSource ? ".g" 
                        : ( TextureChannelSource.B == _channelSource ? ".b" : ".a" ) );

          }

          var scaleString = "";

          var scaleSelect = "";

          // The scale swizzle reuses _channelSource, so a ONE scale reads the same component as
          // the sample.
          if( TextureChannelType.RGB == scaleType)
          {
            scaleSelect = ".rgb";
          }
          else if( TextureChannelType.ONE == scaleType)
          {
            scaleSelect = _channelSource == TextureChannelSource.R ? ".r" 
                     : ( TextureChannelSource.G == _channelSource ? ".g" 
                        : ( TextureChannelSource.B == _channelSource ? ".b" : ".a" ) );
          }


          // Example: Texture_Scale_Offset, RGB type, SCALAR scale, target "ALBEDO", names from
          // SetDomainNames("albedo") and sampled name s give "ALBEDO = s.rgb * albedo +
          // albedoOffset;". The intensity mode gives "s * albedo * albedoIntensity" instead.
          if(     DomainMode.Texture_Scale == _domainMode
               || DomainMode.Texture_Scale_Offset == _domainMode
               || DomainMode.Texture_Scale_Intensity == _domainMode )
          {
            scaleString += " * " + _domainScaleName + scaleSelect;

            if( DomainMode.Texture_Scale_Offset == _domainMode)
            {
              scaleString += " + " + _domainOffsetName;
            }
            else if( DomainMode.Texture_Scale_Intensity == _domainMode) 
            {
              scaleString += " * " + _domainIntensityName;
            }
          }
          
          // With a scale target, the sample and the scale are written by two separate statements
          // using the same operator, and scaleString is not used.
          if( DomainMode.Texture_Scale == _domainMode 
              && _scaleTarget != null && _scaleTarget != "" )
          {
            lines.Add( _target + assignmentOperator + sampledName + sampleSelect + ";");
            lines.Add( _scaleTarget + assignmentOperator + _domainScaleName + ";");
          }
          else if( DomainMode.Value == _domainMode )
          {
            lines.Add( _target + assignmentOperator + _domainValueName + ";");
          }
          else
          {
            lines.Add( _target + assignmentOperator + sampledName + sampleSelect + scaleString + ";");
          }

          // Always assigns with "=" whatever _assignmentType is. It calls clamp01, which the
          // Includes phase pulls in through IncludeMathLibrary when _clamp is set.
          if( _clamp)
          {
            lines.Add(_target + " = clamp01( " + _target + " ); " );
          }

          // The collected lines are joined with newlines, indented by two spaces, then wrapped as
          // fragment code.
          return ToVariants( ToCode( 
            RegexUtility.LineBreaks( 
              RegexUtility.Indent( 
                Lists.Join( lines,"\n"),"  ", true))));
        }
      }
        
      // Other phases get null.
      return null;
    }
  }
}
