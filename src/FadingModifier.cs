using System;
using System.Collections.Generic;

using Godot;
using Godot.Bridge;
using Godot.Collections;

namespace Welnevio
{
  [GlobalClass, Tool]
  public abstract partial class FadingModifier: ShaderGenerationModule
  {
    [Export]
    public AlphaFadeMode alphaFadeMode;

    [Export]
    public bool createUniformGroup;

    public abstract List<ShaderCode> GetFadingCode( ShaderGenerationContext context, int offsetIndex, AlphaFadeMode parentAlphaFadeMode ); 

    public virtual bool IsSameType( FadingModifier modifier)
    {
      return modifier.GetType() == GetType();
    }

    public override List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
      return ShaderGenerationModule.ToVariants( GetFadingCode( context, -1, alphaFadeMode ) );
    }

    public string GetSuffix( int offsetIndex )
    {
      return offsetIndex > 0 ? "_"+(offsetIndex+1) : ""; 
    }

    public AlphaFadeMode GetFadeMode( AlphaFadeMode parent )
    {
      if ( alphaFadeMode != AlphaFadeMode.___ )
      {
        return alphaFadeMode;
      }

      return parent != AlphaFadeMode.___ ? parent : AlphaFadeMode.Alpha;
    }
    #region [Welnevio Action Library] Generated Code DO NOT EDIT!
    public new partial class MethodName:ShaderGenerationModule.MethodName { new public static readonly global::Godot.StringName IsSameType = (StringName)"IsSameType";new public static readonly global::Godot.StringName GetSuffix = (StringName)"GetSuffix";new public static readonly global::Godot.StringName GetFadeMode = (StringName)"GetFadeMode";}
    public new partial class PropertyName:ShaderGenerationModule.PropertyName { new public static readonly global::Godot.StringName alphaFadeMode = (StringName)"alphaFadeMode";new public static readonly global::Godot.StringName createUniformGroup = (StringName)"createUniformGroup"; }
    public new partial class SignalName:ShaderGenerationModule.SignalName {}
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static new global::System.Collections.Generic.List<global::Godot.Bridge.MethodInfo> GetGodotMethodList()
    {
        return new global::System.Collections.Generic.List<global::Godot.Bridge.MethodInfo>(3)
        { 
            new global::Godot.Bridge.MethodInfo(FadingModifier.MethodName.IsSameType, new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)1L, new global::Godot.StringName(""), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)6, false), (global::Godot.MethodFlags)1, new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo>() { new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)24L, new global::Godot.StringName("modifier"), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)6, new global::Godot.StringName("Resource"), false) }, null),
new global::Godot.Bridge.MethodInfo(FadingModifier.MethodName.GetSuffix, new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)4L, new global::Godot.StringName(""), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)6, false), (global::Godot.MethodFlags)1, new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo>() { new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)2L, new global::Godot.StringName("offsetIndex"), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)6, false) }, null),
new global::Godot.Bridge.MethodInfo(FadingModifier.MethodName.GetFadeMode, new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)2L, new global::Godot.StringName(""), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)6, false), (global::Godot.MethodFlags)1, new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo>() { new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)2L, new global::Godot.StringName("parent"), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)6, false) }, null)
        };
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo> GetGodotPropertyList()
    {
        return new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo>()
        { new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)2L, new global::Godot.StringName(nameof(alphaFadeMode)), (global::Godot.PropertyHint)2L, "___,Alpha,NoiseDitherDiscard,DiscardTresholdZero,DiscardTresholdHalf,DiscardTresholdOne", (global::Godot.PropertyUsageFlags)4102, true), new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)1L, new global::Godot.StringName(nameof(createUniformGroup)), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)4102, true)
        };
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override void SaveGodotObjectData(global::Godot.Bridge.GodotSerializationInfo info)
    {
        base.SaveGodotObjectData(info);
      info.AddProperty("alphaFadeMode", global::Godot.Variant.From<global::Welnevio.AlphaFadeMode>(this.alphaFadeMode));
      info.AddProperty("createUniformGroup", global::Godot.Variant.From<bool>(this.createUniformGroup));
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override void RestoreGodotObjectData(global::Godot.Bridge.GodotSerializationInfo info)
    {
        base.RestoreGodotObjectData(info);
      if (info.TryGetProperty("alphaFadeMode", out var __value_alphaFadeMode)) this.alphaFadeMode = __value_alphaFadeMode.As<global::Welnevio.AlphaFadeMode>();
      if (info.TryGetProperty("createUniformGroup", out var __value_createUniformGroup)) this.createUniformGroup = __value_createUniformGroup.As<bool>();
    }
    #endregion
  }
}
