using Godot;

namespace Welnevio;

/// <summary>
/// A material a foliage layer draws with instead of the mesh's own. Each layer gets its own copy,
/// adjusted by the transparency mode and translucency settings.
/// </summary>
[Tool, GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/Scatterer.svg" )]
public partial class FoliageMaterialOverride:Resource
{
  [Export]
  public Material material;

  [Export]
  public FoliageTransparencyRenderMode transparencyMode;

  [Export]
  public FoliageTranslucencySettings translucency;

  /// <summary>
  /// Returns null and leaves the layer unchanged without a material.
  /// </summary>
  public Material CreateFoliageOverideMaterial( FoliageRenderLayer layer )
  {
    if ( material == null )
    {
      return null;
    }

    var layerMaterial = (Material) material.Duplicate();

    transparencyMode?.ApplyTransparencyMode( layerMaterial, layer );
    translucency?.ApplyTranslucency( layerMaterial, layer );

    layer.material = layerMaterial;
    layer.gpuParticles3D.MaterialOverride = layerMaterial;

    return layerMaterial;
  }
}
