using System;
using System.Collections.Generic;

using Godot;
using Godot.Bridge;
using Godot.Collections;

namespace Welnevio
{
  [GlobalClass, Tool]
  public partial class DissolveFading: FadingModifier
  {
    [Export]
    public string UV = "UV";

    [Export]
    public bool srgb = true;
    
    [Export]
    public bool repeat = true;

    [Export]
    public TextureModule.TextureFilter filter;

    [Export]
    public TextureModule.TextureDefault textureDefault;

    public override System.Collections.Generic.List<ShaderCode> GetFadingCode( ShaderGenerationContext context, int offsetIndex, AlphaFadeMode parentFadeMode )
    {
      var fadeMode = GetFadeMode( parentFadeMode );
      string suffix= GetSuffix( offsetIndex );

      if ( context.isIncludesPhase )
      {
        return ShaderGenerationModule.IncludeMathLibrary();
      }

      if ( context.isVariablesPhase )
      {
        var hints= TextureModule.GetTextureHints( srgb, false, repeat, filter, textureDefault  );   

        return ShaderGenerationModule.ToCode
        (
          RegexUtility.Indent(
                          $@"
        uniform float dissolveState{suffix}:hint_range(0,1) = 1.0f;
        uniform sampler2D dissolveTexture{suffix}:{string.Join( ", ", hints )};
        ",
        "  "
        )
        );
      }

      if ( context.isFragmentPhase )
      {
        return 
        [
          ..ShaderGenerationModule.ToCode( 
            RegexUtility.Indent(
                            $@"

       
        float sampledDissolveTexture{suffix} = texture( dissolveTexture{suffix}, {UV} ).r;
        float dissolveAlpha{suffix} = clamp01( sampledDissolveTexture{suffix} + ( dissolveState{suffix} * 2.0 - 1.0 ) );  
       
        ",
        "  "
            )
            
          ),

          ..ShaderGenerationModule.ToCode( AlphaFade.Fragment( "dissolveAlpha"+ suffix, fadeMode ))
        ];
      }

      return [];
    }

    #region [Welnevio Action Library] Generated Code DO NOT EDIT!
    public new partial class MethodName:FadingModifier.MethodName { }
    public new partial class PropertyName:FadingModifier.PropertyName { new public static readonly global::Godot.StringName UV = (StringName)"UV";new public static readonly global::Godot.StringName srgb = (StringName)"srgb";new public static readonly global::Godot.StringName repeat = (StringName)"repeat";new public static readonly global::Godot.StringName filter = (StringName)"filter";new public static readonly global::Godot.StringName textureDefault = (StringName)"textureDefault"; }
    public new partial class SignalName:FadingModifier.SignalName {}
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo> GetGodotPropertyList()
    {
        return new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo>()
        { new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)4L, new global::Godot.StringName(nameof(UV)), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)4102, true), new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)1L, new global::Godot.StringName(nameof(srgb)), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)4102, true), new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)1L, new global::Godot.StringName(nameof(repeat)), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)4102, true), new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)2L, new global::Godot.StringName(nameof(filter)), (global::Godot.PropertyHint)2L, "Nearest,Nearest_MipMap,Nearest_MipMap_Anisotropic,Linear,Linear_MipMap,Linear_MipMap_Anisotropic", (global::Godot.PropertyUsageFlags)4102, true), new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)2L, new global::Godot.StringName(nameof(textureDefault)), (global::Godot.PropertyHint)2L, "White,Black,None", (global::Godot.PropertyUsageFlags)4102, true)
        };
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override void SaveGodotObjectData(global::Godot.Bridge.GodotSerializationInfo info)
    {
      base.SaveGodotObjectData(info);
      info.AddProperty("UV", global::Godot.Variant.From<string>(this.UV));
      info.AddProperty("srgb", global::Godot.Variant.From<bool>(this.srgb));
      info.AddProperty("repeat", global::Godot.Variant.From<bool>(this.repeat));
      info.AddProperty("filter", global::Godot.Variant.From<global::Welnevio.TextureModule.TextureFilter>(this.filter));
      info.AddProperty("textureDefault", global::Godot.Variant.From<global::Welnevio.TextureModule.TextureDefault>(this.textureDefault));
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override void RestoreGodotObjectData(global::Godot.Bridge.GodotSerializationInfo info)
    {
      base.RestoreGodotObjectData(info);
      if (info.TryGetProperty("UV", out var __value_UV)) this.UV = __value_UV.As<string>();
      if (info.TryGetProperty("srgb", out var __value_srgb)) this.srgb = __value_srgb.As<bool>();
      if (info.TryGetProperty("repeat", out var __value_repeat)) this.repeat = __value_repeat.As<bool>();
      if (info.TryGetProperty("filter", out var __value_filter)) this.filter = __value_filter.As<global::Welnevio.TextureModule.TextureFilter>();
      if (info.TryGetProperty("textureDefault", out var __value_textureDefault)) this.textureDefault = __value_textureDefault.As<global::Welnevio.TextureModule.TextureDefault>();
    }
    #endregion
  }
}
