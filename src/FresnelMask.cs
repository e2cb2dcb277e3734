/*
 * Produces a view-dependent Fresnel mask. It requests the light library and declares five tuning
 * uniforms grouped under a struct name. In the fragment phase it evaluates the Fresnel function on
 * NORMAL, clamps the result and optionally inverts it.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  [Tool][GlobalClass]
  public partial class FresnelMask: SpatialMask
  {
    [Export]
    public string name = "FresnelMask";
    
    public override List<ShaderCode> GetMaskCode( ShaderGenerationContext context, string contextName, string maskName  )
    {
      // Uniform names combine the context name with the exported name, so the default
      // "FresnelMask" with context "mask" yields maskFresnelMaskFresnelPower.
      string uniformPrefix = contextName + name;

      string structName = contextName + "FresnelMask";
      
      if ( ShaderPhase.Includes == context.phase )
      {
        return IncludeLightLibrary();
      }
      
      if ( ShaderPhase.Variables == context.phase )
      {
        string uniformCode = $@"
        uniform float { uniformPrefix }FresnelZOffset = 0.0f;
        uniform float { uniformPrefix }FresnelPower = 1.0f;
        uniform float { uniformPrefix }FresnelPostScale = 1.0f;
        uniform float { uniformPrefix }FresnelPostOffset = 0.0f;
        uniform bool { uniformPrefix }FresnelInverse = false;

        ";

        return AsUniformGroup( structName, ToCode( RegexUtility.Indent( uniformCode, "", true ) ) );
      }

      if ( context.isFragmentPhase )
      {
        // The subtraction runs when FresnelInverse is false, so by default the output is one minus
        // the clamped Fresnel value.
        string maskFormula = $@"
        
        {maskName} = clamp01( fresnelNormalizedFromViewAdvanced(  
          NORMAL,
          { uniformPrefix }FresnelZOffset,
          { uniformPrefix }FresnelPower,
          { uniformPrefix }FresnelPostScale, 
          { uniformPrefix }FresnelPostOffset 
        ) );
        
        if ( ! { uniformPrefix }FresnelInverse )
        {{ { maskName } = 1.0 - { maskName }; }}      


        ;";

        return ToCode( RegexUtility.Indent( maskFormula, "    ", true ) );
      }
      
      return null;
    }
  }
}
