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
  }
}
