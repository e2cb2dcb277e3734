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
          var uniform1 = RegexUtility.LineBreak( ShaderGenerationModule.Uniform( fadeOutDistance, 0.1f, 0, 5000 ) );
          var uniform2 = RegexUtility.LineBreak( ShaderGenerationModule.Uniform( fadeInDistance, 0.5f, 0, 5000 ) );
              
          return ShaderGenerationModule.ToCode
          ( 
            uniform1, uniform2
          );
        }
            
        var uniformFar1 = RegexUtility.LineBreak( ShaderGenerationModule.Uniform( fadeInDistance, 0.1f, 0, 5000 ) );
        var uniformFar2 = RegexUtility.LineBreak( ShaderGenerationModule.Uniform( fadeOutDistance, 0.5f, 0, 5000 ) );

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

  }
}
