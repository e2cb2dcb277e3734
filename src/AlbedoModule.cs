/*
 * Builds the albedo part of a generated shader by sampling a texture into ALBEDO and then adding
 * optional fragment code on top of the base-class variants. The constructor fixes the albedo
 * domain names, the ALBEDO target and RGB channel types. GrabValues copies the exported settings
 * into the underscored fields. GetVariants then appends, in order, a tint-varying multiply, an
 * alpha write and one block of code per overlay layer, merging each into the variant list with
 * ShaderVariant.CombineVariants.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class AlbedoModule : TextureModule
  {
    [Export] public bool writeAlpha;
    [Export] public TextureModule.TextureDefault textureDefault;
    [Export] public TextureModule.AssignmentType assignmentType;

    [Export] public TextureFilter filter = TextureModule.TextureFilter.Linear_MipMap_Anisotropic;
    [Export] public bool useTint = true;
    [Export] public bool srgb = true;
    [Export] public bool repeat = true;
    [Export] public string tintVarying = ""; // set vec4
    [Export] public string uvChannel = "UV";

    [Export] public AlbedoOverlayLayer[] overlayLayers = Array.Empty<AlbedoOverlayLayer>();

    public AlbedoModule()
    {
      SetDomainNames( "albedo", true, true, true, true );

      this._target = "ALBEDO" ;
      this._srgb = true;
      this._type = TextureModule.TextureChannelType.RGB;

      this.scaleType = TextureModule.TextureChannelType.RGB;
    }

    public override void GrabValues()
    {
      // With useTint on, the domain mode is Texture_Scale; the alpha code in GetVariants
      // multiplies in albedo.a only in this same case.
      _domainMode = useTint ? TextureModule.DomainMode.Texture_Scale : TextureModule.DomainMode.Texture;
      _textureFilter = filter;
      _srgb = srgb;
      _repeat = repeat;
      _textureDefault = textureDefault;
      _uvChannel = uvChannel;
      _assignmentType = assignmentType;
    }

    public override List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
      List<ShaderVariant> variants = base.GetVariants( context );

      // The tint and alpha code is added only in the fragment phase, but overlay layers are
      // processed in every phase.
      if ( context.phase == ShaderPhase.Fragment )
      {
        // A null or empty tintVarying adds nothing; for a varying named c the line is "ALBEDO *=
        // c.rgb;".
        if ( tintVarying != null && tintVarying != "" )
        {
          String code = "ALBEDO *= " + tintVarying + ".rgb;\n";
          variants = ShaderVariant.CombineVariants( variants, ToVariants( ToCode ( code ) ) );
        }

        if ( writeAlpha )
        {

          // The alpha factors chain together; with useTint on and tintVarying c this gives "ALPHA
          // *= <sampled>.a * albedo.a * c.a;".
          String alphaCode = GetSampledName() + ".a";

          if ( useTint )
          {
            alphaCode += " * albedo.a";
          }

          if ( tintVarying != null && tintVarying != "" )
          {
            alphaCode += " * " + tintVarying + ".a";
          }
          
          String code = "  ALPHA *= " + alphaCode + ";\n\n";
          variants = ShaderVariant.CombineVariants( variants, ToVariants( ToCode ( code ) ) );
        }
        
      }

      if ( overlayLayers != null )
      {
        Arrays.ForEach
        (
          overlayLayers,
          ( AlbedoOverlayLayer layer ) =>
          {
            // The base texture uses "albedo", so overlay numbering starts at 2: the first layer is
            // albedo2, the second albedo3.
            String shaderTargetName = "albedo" + (Arrays.IndexOf( overlayLayers, layer) + 2);
            String layerUniform = "albedo" + (Arrays.IndexOf( overlayLayers, layer) + 2);

            layer.uniformGroup = layerUniform;

            List<ShaderCode> overlayCode = layer.GetOverlayCode( context, shaderTargetName, "ALBEDO", "ALBEDO" );

            // A layer that yields no code is skipped, and the variants gathered so far stay
            // unchanged.
            if ( overlayCode == null )
            {
              return;
            }

            variants = ShaderVariant.CombineVariants
            (
              variants, ToVariants( overlayCode )
            );
          }
        );
      }

      return variants;
    }
  }
}
