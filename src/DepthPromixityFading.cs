using System;
using System.Collections.Generic;

using Godot;
using Godot.Bridge;
using Godot.Collections;

namespace Welnevio
{
  [GlobalClass, Tool]
  public partial class DepthPromixityFading:FadingModifier
  {
    public override List<ShaderCode> GetFadingCode( ShaderGenerationContext context, int offsetIndex, AlphaFadeMode parentFadeMode )
    {
      var fadeMode = GetFadeMode( parentFadeMode );
      string suffix= GetSuffix( offsetIndex );

      if ( context.isIncludesPhase )
      {
        return ShaderGenerationModule.IncludeDepthLibrary();
      }

      if ( context.isVariablesPhase)
      {
        var uniform = RegexUtility.LineBreak( Uniform( "depthProximityFadeDistance" + suffix, 0.2f, 0f, 1000f ) );
        
        return
        [
          BuiltInTextureShaderCode.Depth,
          ..ShaderGenerationModule.ToCode( uniform )
        ];
      }

      if ( context.isFragmentPhase)
      {
        return
        [
          ..ShaderGenerationModule.ToCode( RegexUtility.Indent(
            $@"

        float depthProximityAlpha{suffix} = getDepthProximityAlpha( depthTexture, 
                                      SCREEN_UV, INV_PROJECTION_MATRIX, 
                                      VERTEX.z, depthProximityFadeDistance{suffix} 
                                    );
        ", "  " )
          ),
          ..ShaderGenerationModule.ToCode
          (
            AlphaFade.Fragment( "depthProximityAlpha"+suffix, fadeMode )
          )
        ];
      }

      return [];
    }
  }
}
