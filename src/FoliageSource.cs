using Godot;

namespace Welnevio;

/// <summary>
/// The model a foliage layer draws at every instance.
/// </summary>
[Tool, GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/Scatterer.svg" )]
public partial class FoliageSource:Resource
{
  [Export]
  public Mesh mesh;

  public void SetupFoliageDrawPass( FoliageRenderLayer layer )
  {
    layer.gpuParticles3D.DrawPasses = 1;
    layer.gpuParticles3D.DrawPass1 = mesh;
  }
}
