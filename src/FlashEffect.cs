/*
 * Resource holding the settings Flash reads on each trigger. The curve and timeline set timing,
 * the HDR color sets tint and peak alpha, the light group configures the optional omni light, and
 * the material group picks the overlay template.
 */
using Godot;
using Godot.Bridge;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class FlashEffect: Resource
  {
    [ExportGroup("Flash")]    
    [Export]
    public AnimationCurve flashCurve;
    
    [Export]
    public TimeLine timeline;

    [Export]
    public HDRColor color;

    public enum FlashLightMode
    {
      No_Light,
      Origin_Of_First,
      Center_Of_All
    }

    [ExportGroup("Flash/Light")]    
    [Export]
    public FlashLightMode lightMode;    
    
    [Export]
    public float lightRange = 2;

    /// <summary>
    /// Multiplies the curve sample to give light energy.
    /// </summary>
    [Export]
    public float lightFlashCurveScale = 2;

    [Export]
    public bool lightHasShadows;

    public enum MaterialMode
    {
      Flat_Standard3D,
      Fresnel_FresnelOverlay,
      Scan_ScanGradient,
      Shield_TriPlanarOverlay,
      Custom_Material
    }

    [ExportGroup("Material")]      
    [Export]
    public MaterialMode materialMode;

    [Export]
    public Material customMaterial;

    /// <summary>
    /// Names the color property written on the custom material at trigger and on every update.
    /// </summary>
    [Export]
    public ColorPropertyName customFlashColorProperty;
  }
}
