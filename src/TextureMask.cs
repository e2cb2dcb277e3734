/*
 * Emits shader code that samples a texture and writes one chosen color channel into a mask
 * variable. GetMaskCode answers per shader phase. The includes phase returns the light library,
 * plus the colors library when the channel needs it. The variables phase declares a sampler
 * uniform with its hints. The fragment phase samples the texture at the UV expression and assigns
 * the channel. Any other phase yields null.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Linq;
using static Godot.Mathf;

namespace Welnevio;
[Tool, GlobalClass]
public partial class TextureMask:SpatialMask
{
    [Export]
    public string name = "TextureMask";

    [Export]public string UV = "UV";
    [Export]public ColorChannelType colorChannel;
    [Export]public bool srgb = true;
    [Export]public bool repeat = true;
    [Export]public TextureModule.TextureFilter filter;
    [Export]public TextureModule.TextureDefault textureDefault;

    public override
    List<ShaderCode>
    GetMaskCode( ShaderGenerationContext context, String contextName, String maskName )
    {
      // Prefixing with contextName keeps several masks in one shader apart. For example,
      // contextName "Base" gives name "BaseTextureMask" and a uniform named
      // BaseTextureMaskTextureMask.
      var name = contextName + this.name;
      var structName = contextName + "TextureMask";

      if ( context.phase == ShaderPhase.Includes )
      {
        var _includesCode = ShaderGenerationModule.IncludeLightLibrary();

        if ( ColorChannelTypeUtility.NeedsIncludesForGLSLMember ( colorChannel ) )
        {
          _includesCode.AddRange ( ShaderGenerationModule.IncludeColorsLibrary() );
        }

        return _includesCode;
      }

      if ( context.phase == ShaderPhase.Variables )
      {
        var hints = TextureModule.GetTextureHints ( srgb, false, repeat, filter, textureDefault );
        String code =
        $@"
        uniform sampler2D { name }TextureMask:{ Lists.Join ( hints, ", " ) }; 

        ";

        return AsUniformGroup ( structName, ShaderGenerationModule.ToCode ( RegexUtility.Indent( code, "", true ) ) );
      }
      
      if( context.isFragmentPhase )
      {

        var textureVector = ColorChannelTypeUtility.ToGLSLMember( "textureValue", colorChannel );

        // The generated braces scope textureValue to its own block, so several texture masks can
        // each declare it in one fragment function.
        return 
        ShaderGenerationModule.ToCode( RegexUtility.Indent( $@"
        
        {{
        
        vec4 textureValue = texture( { name }TextureMask, { UV } );
        {maskName} = { textureVector };  
        }}

        ;", "    ", true ));
      }

      return null;
    }
}
