/*
 * Builds the shader code that overlays one layer value on an existing value through a set of
 * spatial masks. GetOverlayCode drives a subclass's GetLayerCode in each generation phase. In the
 * fragment phase it declares the layer variable, fills it, combines the masks, and mixes or blends
 * the result into the target. In other phases it gathers per-mask code, the layer code and, for
 * blend modes, the colors library.
 */
using System;
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public abstract partial class SpatialOverlayLayer : ShaderGenerationModule
  {
    public enum ChannelType
    {
      RGBA, RGB, RG, R, G, B, A, Float
    }

    public enum OverlayMode
    {
      Mix, Blend_Alpha
    }

    /// <summary>
    /// This is not exported, so it is set from code; GetDataType maps it to the GLSL type of the
    /// layer variable.
    /// </summary>
    public ChannelType channelType = ChannelType.RGB;

    [Export]
    public SpatialMask[] masks = new SpatialMask[ 0 ];
    [Export]
    public SpatialMaskFormulaType maskFormulaType;
    [Export]
    public string customMaskFormula;

    [Export]
    public OverlayMode overlayMode;

    abstract public List<ShaderCode> GetLayerCode( ShaderGenerationContext context, string name, string currentValueName );
    
    /// <summary>
    /// RGBA, RGB and RG give vec4, vec3 and vec2; the single channels and Float all fall through to
    /// float.
    /// </summary>
    public string GetDataType()
    {
      if ( channelType == ChannelType.RGBA )
      { return "vec4"; }

      if ( ChannelType.RGB == channelType )
      { return "vec3"; }

      if ( ChannelType.RG == channelType )
      { return "vec2"; }

      return "float";
    }

    public bool IsColorBlendMode()
    {
      // Only Blend_Alpha is listed, so Mix is the one mode that is not a blend mode.
      return new List<OverlayMode>() { OverlayMode.Blend_Alpha }.IndexOf( overlayMode ) != -1;
    }

    public List<ShaderCode> GetOverlayCode( ShaderGenerationContext context, string name, string oldValue, string targetValue )
    {
      var code = new List<ShaderCode>();
      var layerValueName = name + "Value";

      if (context.isFragmentPhase)
      { 
        var dataType = GetDataType();

        code.Add( ShaderGenerationModule.ToCode( $"{dataType} {layerValueName};\n".Indent("  ") ) );

        var layerCode = GetLayerCode(context, name,layerValueName);

        code.Add( layerCode );

        var combinedMaskName = name + "CombinedMask";

        var combineMaskCode = SpatialMaskFormulaTypeUtility.GetFragmentMaskCode
        ( context, maskFormulaType, customMaskFormula, masks, name, combinedMaskName );

        code.Add( combineMaskCode );
        
        if (overlayMode == OverlayMode.Mix)
        {
          var mixCode = $@"
        
          {targetValue} = mix( {oldValue}, {layerValueName}, {combinedMaskName} );

          ";
          code.Add(ShaderGenerationModule.ToCode( mixCode.Indent("  ") ) );
        }
        else if (IsColorBlendMode())
        {
          // Blend_Alpha becomes "Alpha" and then "alpha", so with name dirt the emitted line is
          // target = blend_alpha( old, fade( dirtValue * dirtCombinedMask ) ).
          var blendModeName = ( overlayMode + "" ).Replace("Blend_", "").ToLower();

          var blendCode = $@"
        
          {targetValue} = blend_{blendModeName}( {oldValue}, fade( {layerValueName} * {combinedMaskName} ) );

          ";
          code.Add(ShaderGenerationModule.ToCode( blendCode.Indent("  ") ) );
        }

				return code;
      }

      int maskIndex = 0;

      Arrays.ForEach
      ( 
        masks, 
        m => 
        {
          // maskIndex rises for every mask, even one whose code is null, so names like dirtMask0
          // and dirtMask1 keep each mask's array position.
          var maskName = $"{name}Mask{maskIndex}";

          var maskCode = m.GetMaskCode( context, name, maskName );
          
          if (maskCode!=null)
          {
            code.Add( maskCode );
          } 

          maskIndex++;
        }
      );

      var currentLayerCode = GetLayerCode( context, name, layerValueName );
			if (currentLayerCode != null)
      {
		    code.Add( currentLayerCode );
      }

      if ( context.isIncludesPhase && IsColorBlendMode() )
      {
        code.AddRange( ShaderGenerationModule.IncludeColorsLibrary() );
      }

      return code;
    }
  }
}
