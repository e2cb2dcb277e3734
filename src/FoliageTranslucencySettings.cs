/*
 * Abstract resource whose subclasses apply translucency settings to a material for a given foliage
 * render layer.
 */
using Godot;
using System.Numerics;
using Vector3 = Godot.Vector3;

namespace Welnevio;

[Tool, GlobalClass,Icon("res://addons/welnevio_action_library/Icons/Scatterer.svg")]
public abstract partial class FoliageTranslucencySettings:Resource
{
  public abstract void ApplyTranslucency( Material material, FoliageRenderLayer layer );
}
