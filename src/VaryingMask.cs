/*
 * Reads a mask from a varying by copying the chosen color channel of varyingName into the mask
 * variable during the fragment phase.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio;
[Tool, GlobalClass]
public partial class VaryingMask:SpatialMask
{
    [Export]
    public string varyingName;
    [Export]
    public ColorChannelType colorChannelType;

    public override
    List<ShaderCode>
    GetMaskCode( ShaderGenerationContext context, String contextName, String maskName )
    {
      if ( context.isIncludesPhase && ColorChannelTypeUtility.NeedsIncludesForGLSLMember( colorChannelType ) )
      {
        return ShaderGenerationModule.IncludeColorsLibrary();
      }
      
      if( context.isFragmentPhase )
      {
        // varyingName is inserted as raw GLSL, so the varying must be declared elsewhere in the
        // shader. Only the colors library is added, and only when the channel needs it.
        var vector = ColorChannelTypeUtility.ToGLSLMember( this.varyingName, colorChannelType );

        return ShaderGenerationModule.ToCode( $"{maskName} = { vector };" );
      }

      return null;
    }    
}
