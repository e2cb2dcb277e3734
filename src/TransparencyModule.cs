/*
 * Turns the material settings into shader text for two phases. In the fragment phase it writes an
 * alpha scissor threshold line. In the render-mode phase it builds one comma-separated list of
 * render modes from the transparency, blend, cull and depth settings. Every other phase gets null,
 * meaning no code.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class TransparencyModule:ShaderGenerationModule
  {
    [Export]
    public BaseMaterial3D.TransparencyEnum transparency;

    [ExportGroup("Alpha Scissor")]
    [Export]
    public float alphaScissorTreshold = 0.01f;

    [ExportGroup("")]
    [Export]
    public BaseMaterial3D.BlendModeEnum blendMode;

  [Export]
    public BaseMaterial3D.CullModeEnum cullMode;

    [Export]
    public BaseMaterial3D.DepthDrawModeEnum depthDraw;

    [Export]
    public bool noDepthTest;

    public override List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
      // Only alpha scissor adds fragment code; the other transparency modes leave this phase
      // empty.
      if( context.phase == ShaderPhase.Fragment )
      {
        if( transparency == BaseMaterial3D.TransparencyEnum.AlphaScissor )
        {
          return ToVariants( ToCode( RegexUtility.Indent( "ALPHA_SCISSOR_THRESHOLD = " + RegexUtility._G( alphaScissorTreshold ) + ";\n", "  ", true ) ) );
        }

        return null;
      }

      if( ShaderPhase.RenderMode != context.phase )
      {
        return null;
      }

      string code = "";

      // Only the depth pre-pass mode adds a render mode; the others contribute nothing here. Each
      // indexer below throws KeyNotFoundException for an enum value missing from its table.
      Dictionary<BaseMaterial3D.TransparencyEnum, string> transparencyToCode = new Dictionary<BaseMaterial3D.TransparencyEnum,string> ()
      {
        [BaseMaterial3D.TransparencyEnum.Disabled] = "",
        [BaseMaterial3D.TransparencyEnum.Alpha] = "",
        [BaseMaterial3D.TransparencyEnum.AlphaScissor] = "",
        [BaseMaterial3D.TransparencyEnum.AlphaHash] = "",
        [BaseMaterial3D.TransparencyEnum.AlphaDepthPrePass] = "depth_prepass_alpha, ",
      };
      
      code += transparencyToCode[ transparency ];

      Dictionary<BaseMaterial3D.BlendModeEnum, string> blendToCode = new Dictionary<BaseMaterial3D.BlendModeEnum,string> ()
      {
        [BaseMaterial3D.BlendModeEnum.Mix] = "blend_mix",
        [BaseMaterial3D.BlendModeEnum.Add] = "blend_add",
        [BaseMaterial3D.BlendModeEnum.Mul] = "blend_mul",
        [BaseMaterial3D.BlendModeEnum.Sub] = "blend_sub",
        [BaseMaterial3D.BlendModeEnum.PremultAlpha] = "blend_premul_alpha",
      };

      code +=  blendToCode[ blendMode ] + ", ";

      Dictionary<BaseMaterial3D.CullModeEnum, string> cullToCode = new Dictionary<BaseMaterial3D.CullModeEnum,string> ()
      {
        [BaseMaterial3D.CullModeEnum.Disabled] = "cull_disabled",
        [BaseMaterial3D.CullModeEnum.Front] = "cull_front",
        [BaseMaterial3D.CullModeEnum.Back] = "cull_back",
      };

      code +=  cullToCode[ cullMode ] + ", ";

      Dictionary<BaseMaterial3D.DepthDrawModeEnum, string> depthToCode = new Dictionary<BaseMaterial3D.DepthDrawModeEnum,string> ()
      {
        [BaseMaterial3D.DepthDrawModeEnum.OpaqueOnly] = "depth_draw_opaque",
        [BaseMaterial3D.DepthDrawModeEnum.Always] = "depth_draw_always",
        [BaseMaterial3D.DepthDrawModeEnum.Disabled] = "depth_draw_never",
      };

      code +=  depthToCode[ depthDraw ] + ", ";

      // depth_test_disabled is appended with no trailing comma, since it is always last.
      if( noDepthTest )
      {
        code +=  "depth_test_disabled";
      }

      // Each table entry leaves a trailing comma, so this strips the final comma and spaces.
      // Example: AlphaDepthPrePass, Mix, Back, OpaqueOnly and noDepthTest false give
      // "depth_prepass_alpha, blend_mix, cull_back, depth_draw_opaque, ", which becomes
      // "depth_prepass_alpha, blend_mix, cull_back, depth_draw_opaque".
      code = RegexUtility.Replace( code, "\\,\\s*$", "" );

      return ToVariants( Lists.From<ShaderCode>( new StringShaderCode( code ) ) );
    }
  }
}
