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

  }
}
