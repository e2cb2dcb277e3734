using System;
using System.Collections.Generic;

using Godot;
using Godot.Bridge;
using Godot.Collections;

namespace Welnevio
{
  [GlobalClass, Tool]
  public partial class CameraDistanceFading: FadingModifier
  {
    public enum Mode
    {
      Near_Camera,
      Far_Camera
    }

    [Export]
    public Mode mode;

    public override bool IsSameType( FadingModifier modifier)
    {
      return modifier is CameraDistanceFading && ((CameraDistanceFading)modifier).mode == mode;
    }
    
    public override List<ShaderCode> GetFadingCode( ShaderGenerationContext context, int offsetIndex, AlphaFadeMode parentFadeMode )
    { 
      var isNear= mode == Mode.Near_Camera;

      var fadeMode= GetFadeMode( parentFadeMode );

      string suffix= GetSuffix( offsetIndex );

      if ( context.isIncludesPhase )
      {
        return
        [
          ..ShaderGenerationModule.IncludeNoiseLibrary(),
          ..ShaderGenerationModule.IncludeCamerasLibrary()
        ];
      }
      
      string fadeOutDistance= isNear ? "nearCameraFadeOutDistance" : "farCameraFadeOutDistance";
      string fadeInDistance= isNear ? "nearCameraFadeInDistance" : "farCameraFadeInDistance";
        
      fadeOutDistance += suffix;
      fadeInDistance += suffix;

      if ( context.isVariablesPhase )
      {
        if ( isNear )
        {
          var uniform1 = RegexUtility.LineBreak( ShaderGenerationModule.Uniform( fadeOutDistance, 0, 0.1f, 5000 ) );
          var uniform2 = RegexUtility.LineBreak( ShaderGenerationModule.Uniform( fadeInDistance, 0, 0.5f, 5000 ) );
              
          return ShaderGenerationModule.ToCode
          ( 
            uniform1, uniform2
          );
        }
            
        var uniformFar1 = RegexUtility.LineBreak( ShaderGenerationModule.Uniform( fadeInDistance, 0, 0.1f, 5000 ) );
        var uniformFar2 = RegexUtility.LineBreak( ShaderGenerationModule.Uniform( fadeOutDistance, 0, 0.5f, 5000 ) );

        return ShaderGenerationModule.ToCode
        (
          uniformFar1, uniformFar2
        );
      }
      
      if ( context.isFragmentPhase )
      {
        var alphaName = ( isNear ? "near" : "far"  ) + "CameraDistanceFadeAlpha" + suffix;

        return 
        [ 
          ..ShaderGenerationModule.ToCode
          (
            RegexUtility.Indent( $"float {alphaName} = cameraDistanceFade( VERTEX, {fadeOutDistance}, {fadeInDistance});\n", "  ") 
          ),
          ..ShaderGenerationModule.ToCode( AlphaFade.Fragment( alphaName, fadeMode) )
        ];
      }

      return [];
    }

    #region [Welnevio Action Library] Generated Code DO NOT EDIT!
    public new partial class MethodName:FadingModifier.MethodName { new public static readonly global::Godot.StringName IsSameType = (StringName)"IsSameType";}
    public new partial class PropertyName:FadingModifier.PropertyName { new public static readonly global::Godot.StringName mode = (StringName)"mode"; }
    public new partial class SignalName:FadingModifier.SignalName {}
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static new global::System.Collections.Generic.List<global::Godot.Bridge.MethodInfo> GetGodotMethodList()
    {
        return new global::System.Collections.Generic.List<global::Godot.Bridge.MethodInfo>(1)
        { 
            new global::Godot.Bridge.MethodInfo(CameraDistanceFading.MethodName.IsSameType, new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)1L, new global::Godot.StringName(""), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)6, false), (global::Godot.MethodFlags)1, new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo>() { new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)24L, new global::Godot.StringName("modifier"), (global::Godot.PropertyHint)0L, "", (global::Godot.PropertyUsageFlags)6, new global::Godot.StringName("Resource"), false) }, null)
        };
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo> GetGodotPropertyList()
    {
        return new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo>()
        { new global::Godot.Bridge.PropertyInfo((global::Godot.Variant.Type)2L, new global::Godot.StringName(nameof(mode)), (global::Godot.PropertyHint)2L, "Near_Camera,Far_Camera", (global::Godot.PropertyUsageFlags)4102, true)
        };
    }


    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override void SaveGodotObjectData(global::Godot.Bridge.GodotSerializationInfo info)
    {
      base.SaveGodotObjectData(info);
      info.AddProperty("mode", global::Godot.Variant.From<global::Welnevio.CameraDistanceFading.Mode>(this.mode));
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override void RestoreGodotObjectData(global::Godot.Bridge.GodotSerializationInfo info)
    {
      base.RestoreGodotObjectData(info);
      if (info.TryGetProperty("mode", out var __value_mode)) this.mode = __value_mode.As<global::Welnevio.CameraDistanceFading.Mode>();
    }
    #endregion
  }
}
