/*
 * Builds fading shader code by asking each non-null fading modifier for its code in the current
 * phase and returning the result as variants. A null or empty modifier list yields null. The
 * Includes phase also adds the noise library. The Variables phase wraps everything in a "Fading"
 * uniform group, which is closed and reopened around modifiers that request their own group.
 */
using Godot;
using System;
using System.Linq;
using System.Collections.Generic;


namespace Welnevio
{
	[Tool]
	[GlobalClass]
	public partial class FadingModule:ShaderGenerationModule
	{	
    [Export]
    public AlphaFadeMode alphaFadeMode = AlphaFadeMode.NoiseDitherDiscard;


    [Export]
    public FadingModifier[] fadingModifiers = new FadingModifier[]{};

    public override List<ShaderVariant> GetVariants(
    ShaderGenerationContext context 
    )
    {
      if( fadingModifiers == null )
      {
        return null;
      }
      
			var filteredFadingModifiers = Lists.FilterNulls( fadingModifiers.ToList() );

			if( filteredFadingModifiers.Count == 0 )
			{
				return null;
			}

      var shaderCode = new List< ShaderCode >();
      
      if( ShaderPhase.Includes == context.phase )
      {
        Lists.Add( shaderCode, IncludeNoiseLibrary() );
      }
          
      filteredFadingModifiers.ForEach
      ( 
        ( fm )=>
        {
					var sameTypeCount = Lists.Filter( filteredFadingModifiers, ( l )=>{ return l.IsSameType( fm ); });
					// The suffix is the modifier's position among same-type modifiers, so two
					// entries of one type get 0 and 1.
					var suffixId = sameTypeCount.IndexOf( fm );
					var code = fm.GetFadingCode( context, suffixId, alphaFadeMode );

					// When a modifier returns no code for this phase, it is skipped, including its
					// group handling.
					if( code == null )
					{
						return;
					}

					if( ShaderPhase.Variables == context.phase )
					{
						if( fm.createUniformGroup )
						{
							Lists.Add( shaderCode, EndUniformGroup() );
							fm.uniformGroup = "Fading";
							code = fm.AsUniformGroup( fm.GetType().Name + fm.GetSuffix( suffixId ), code );
						}
					}

					Lists.Add( shaderCode, code );

					if( ShaderPhase.Variables == context.phase )	
					{
						if( fm.createUniformGroup )
						{
							Lists.Add( shaderCode, StartUniformGroup( "Fading" ) );
						}
					}
        } 
      );
    
      if( ShaderPhase.Variables == context.phase )
      {
        shaderCode = AsUniformGroup( "Fading", shaderCode );
      }
		
      return ToVariants( shaderCode );
    }
	}
}
