/*
 * Sets a StandardMaterial3D's transparency for foliage from one exported preset and one texture
 * filter. Materials of any other type, and materials whose transparency is disabled, are left as
 * they are. The two alpha presets set only the transparency mode. The six scissor presets switch
 * to alpha scissor, then set the threshold, antialiasing mode and edge for a soft, middle or sharp
 * tier. The opaque-queue form of each tier uses a higher threshold and no antialiasing.
 */
using Godot;
using System.Numerics;
using Vector3 = Godot.Vector3;

namespace Welnevio;

[Tool, GlobalClass,Icon("res://addons/welnevio_action_library/Icons/Scatterer.svg")]
public partial class BasicFoliageTransparencyRenderMode:FoliageTransparencyRenderMode
{  
  /// <summary>
  /// Each scissor tier comes in an opaque-queue and a transparent-queue form. The last two entries
  /// choose a plain alpha mode instead of scissoring.
  /// </summary>
  public enum BasicFoliageTransparencyRenderModeType
  {
    OpaqueQueue_Scissor_Soft,
    OpaqueQueue_Scissor_Middle,
    OpaqueQueue_Scissor_Sharp,
    TransparentQueue_Scissor_Soft,
    TransparentQueue_Scissor_Middle,
    TransparentQueue_Scissor_Sharp,
    TransparentQueue_Alpha_Prepass,
    TransparentQueue_Alpha_Only
  }

  [Export]
  public BasicFoliageTransparencyRenderModeType type;

  /// <summary>
  /// Set on every material that passes the transparency-disabled check, before the preset branches,
  /// so the alpha presets get it too.
  /// </summary>
  [Export]
  public BaseMaterial3D.TextureFilterEnum textureFilter = BaseMaterial3D.TextureFilterEnum.LinearWithMipmaps;

  public override void ApplyTransparencyMode( Material material, FoliageRenderLayer layer )
  {
    var m = material as StandardMaterial3D;
    if( m != null )
    {
      // A material authored as opaque stays opaque: neither the filter nor any preset is applied
      // to it.
      if( m.Transparency == BaseMaterial3D.TransparencyEnum.Disabled )
      {
        return;
      }

      m.TextureFilter = textureFilter;

      if( type == BasicFoliageTransparencyRenderModeType.TransparentQueue_Alpha_Prepass)
      {
        m.Transparency = BaseMaterial3D.TransparencyEnum.AlphaDepthPrePass;
        return;
      }

      if( type == BasicFoliageTransparencyRenderModeType.TransparentQueue_Alpha_Only)
      {
        m.Transparency = BaseMaterial3D.TransparencyEnum.Alpha;
        return;
      }      

      // Only the six scissor presets reach this line, and each branch below returns after setting
      // its tier's values.
      m.Transparency = BaseMaterial3D.TransparencyEnum.AlphaScissor;
      
      if(
          type == BasicFoliageTransparencyRenderModeType.OpaqueQueue_Scissor_Soft ||
          type == BasicFoliageTransparencyRenderModeType.TransparentQueue_Scissor_Soft 
        )
      {
        var opaque = type == BasicFoliageTransparencyRenderModeType.OpaqueQueue_Scissor_Soft;

        // Example: OpaqueQueue_Scissor_Soft gives threshold 0.02 with antialiasing off, while
        // TransparentQueue_Scissor_Soft gives threshold 0 with alpha-to-coverage-and-to-one. Both
        // use edge 0.1.
        m.AlphaScissorThreshold    = opaque ? 0.02f : 0.0f;
        m.AlphaAntialiasingMode    = opaque ? BaseMaterial3D.AlphaAntiAliasing.Off : BaseMaterial3D.AlphaAntiAliasing.AlphaToCoverageAndToOne;
        m.AlphaAntialiasingEdge    = 0.1f;
        return;
      }


      if(
          type == BasicFoliageTransparencyRenderModeType.OpaqueQueue_Scissor_Middle ||
          type == BasicFoliageTransparencyRenderModeType.TransparentQueue_Scissor_Middle
        )
      {
        var opaque = type == BasicFoliageTransparencyRenderModeType.OpaqueQueue_Scissor_Middle;

        m.AlphaScissorThreshold          = opaque ? 0.1f : 0.02f;
        m.AlphaAntialiasingMode          = opaque ? BaseMaterial3D.AlphaAntiAliasing.Off : BaseMaterial3D.AlphaAntiAliasing.AlphaToCoverageAndToOne;
        m.AlphaAntialiasingEdge          = 0.2f;
        return;
      }


      if(
          type == BasicFoliageTransparencyRenderModeType.OpaqueQueue_Scissor_Sharp ||
          type == BasicFoliageTransparencyRenderModeType.TransparentQueue_Scissor_Sharp 
        )
      {
        var opaque = type == BasicFoliageTransparencyRenderModeType.OpaqueQueue_Scissor_Sharp;

        m.AlphaScissorThreshold          = opaque ? 0.2f : 0.1f;
        m.AlphaAntialiasingMode          = opaque ? BaseMaterial3D.AlphaAntiAliasing.Off : BaseMaterial3D.AlphaAntiAliasing.AlphaToCoverageAndToOne;
        m.AlphaAntialiasingEdge          = 0.3f;
        return;
      }


    }

  }
}
