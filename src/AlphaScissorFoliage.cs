/*
 * Transparency render mode resource for the editor whose apply step leaves the given material and
 * layer unchanged.
 */
using Godot;
using System.Numerics;
using Vector3 = Godot.Vector3;

namespace Welnevio;

[Tool, GlobalClass,Icon("res://addons/welnevio_action_library/Icons/Scatterer.svg")]
public partial class AlphaScissorFoliage:FoliageTransparencyRenderMode
{
  public override void ApplyTransparencyMode( Material material, FoliageRenderLayer layer )
  {

  }
}
