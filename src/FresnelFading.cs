/*
 * Produces shader code for an alpha fade driven by a fresnel term, giving code for the includes,
 * variables and fragment phases that the context flags select and an empty list for any other
 * phase. The advancedControls flag routes each call to one of two variants, each with its own
 * uniform names and includes. In the fragment phase both variants compute a clamped alpha, flip it
 * unless the inverse uniform is set, and append the AlphaFade fragment that applies it with the
 * fade mode resolved from the parent's.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

[Tool, GlobalClass]
public partial class FresnelFading:FadingModifier
{
  /// <summary>
  /// Picks the variant; toggling it changes the names of all uniforms this modifier declares.
  /// </summary>
  [Export]
  public bool advancedControls = true;

  public override bool IsSameType( FadingModifier modifier )
  {
  	// The flag is part of the type check, so a simple and an advanced instance never count as the
  	// same type.
  	return modifier is FresnelFading fresnelFading && fresnelFading.advancedControls == this.advancedControls;
  }

  public override List<ShaderCode> GetFadingCode( ShaderGenerationContext context, int offsetIndex, AlphaFadeMode parentFadeMode )
  {
  	if( this.advancedControls )
    {
      return this.GetFadingCodeAdvanced( context, offsetIndex, parentFadeMode  );
    }

    return this.GetFadingCodeSimple( context, offsetIndex, parentFadeMode );
  }
    
  public List<ShaderCode>  GetFadingCodeSimple( ShaderGenerationContext context, int offsetIndex, AlphaFadeMode parentFadeMode  )
    {
      AlphaFadeMode fadeMode = this.GetFadeMode( parentFadeMode );
      
      string suffix = this.GetSuffix( offsetIndex );
    
      // The simple variant needs both the light and the math library includes; the advanced one
      // returns only the light library.
      if( context.isIncludesPhase )
      {
        return Lists.Concat
        (
          IncludeLightLibrary(),
          IncludeMathLibrary()
        );
      }

      if( context.isVariablesPhase )
      {
      	return ToCode(
      		RegexUtility.Indent(
	        $@"
        uniform float fresnelFadingPower{suffix} = 1.0f;
        uniform bool fresnelFadingInverse{suffix} = false;
        ", "  ", true )
	      );
      }

      if( context.isFragmentPhase )
      {
        // Uniforms are read under the same suffixed names declared in the variables phase, so both
        // phases need the same offsetIndex. Without inverse the alpha is flipped: a fresnel value
        // of 0.8 gives 0.2, and with inverse it stays 0.8. Doubled braces emit literal GLSL braces
        // from the interpolated string.
        return Lists.Concat
        (
          ToCode( 
          	RegexUtility.Indent(
            $@"
        float fresnelFadingAlpha{suffix} = clamp01( fresnelNormalizedFromView( NORMAL,  fresnelFadingPower{suffix} ) );  

        if ( ! fresnelFadingInverse{suffix} )
        {{ fresnelFadingAlpha{suffix} = 1.0 - fresnelFadingAlpha{suffix}; }}      
        
        ", "  ", true
            ) 
          ),  
          ToCode
          ( 
            AlphaFade.Fragment
            ( 
                "fresnelFadingAlpha" + suffix, 
                fadeMode 
            ) 
          )
        );
      }

      // Any other phase, such as vertex, contributes no code.
      return new List<ShaderCode> { };
    }

    public List<ShaderCode> GetFadingCodeAdvanced( ShaderGenerationContext context, int offsetIndex, AlphaFadeMode parentFadeMode  )
    {
      AlphaFadeMode fadeMode = this.GetFadeMode( parentFadeMode );
     
      string suffix = this.GetSuffix( offsetIndex );
    
      if( context.isIncludesPhase )
      {
        return IncludeLightLibrary();
      }

      if( context.isVariablesPhase )
      {
      	return ToCode( 
      		RegexUtility.Indent(
          $@"
        uniform float advancedFresnelFadingZOffset{suffix} = 0.0f;
        uniform float advancedFresnelFadingPower{suffix} = 1.0f;
        uniform float advancedFresnelFadingPostScale{suffix} = 1.0f;
        uniform float advancedFresnelFadingPostOffset{suffix} = 0.0f;
        uniform bool advancedFresnelFadingInverse{suffix} = false;

        ", "", true 
          )  
        );
      }

      if( context.isFragmentPhase )
      {
        // Same flow as the simple fragment, but the fresnel helper also takes a z offset, a post
        // scale and a post offset before the clamp.
        return Lists.Concat
        (
          ToCode( RegexUtility.Indent(
          $@"
        float advancedFresnelFadingAlpha{suffix} = clamp01( fresnelNormalizedFromViewAdvanced( NORMAL,  
                                                      advancedFresnelFadingZOffset{suffix},
                                                      advancedFresnelFadingPower{suffix},
                                                      advancedFresnelFadingPostScale{suffix}, 
                                                      advancedFresnelFadingPostOffset{suffix} 
                                                  ) );        

        if ( ! advancedFresnelFadingInverse{suffix} )
        {{ advancedFresnelFadingAlpha{suffix} = 1.0 - advancedFresnelFadingAlpha{suffix}; }}      

        ", "  ", true ) ),  
          ToCode
          ( 
            AlphaFade.Fragment( 
                "advancedFresnelFadingAlpha" + suffix, 
                fadeMode 
            ) 
          )
        );
      }

      return new List<ShaderCode> { };
    }
}
