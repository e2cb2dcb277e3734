using Godot;
using System.Numerics;
using Vector3 = Godot.Vector3;

namespace Welnevio;

// The Godot team provides the following recommended values as a starting point for tuning : 
// The scissor threshold:Sharp: 0.2, Middle: 0.1, Soft : 0.02
// The AlphaAntiAliasing:Sharp: 0.3, Middle: 0.2, Soft : 0.1

[Tool, GlobalClass,Icon( "res://addons/welnevio_action_library/Icons/Scatterer.svg" )]
public abstract partial class FoliageTransparencyRenderMode:Resource
{
  /// <summary>
  /// Implementations change properties on the passed material directly rather than returning a new
  /// one.
  /// </summary>
  public abstract void ApplyTransparencyMode( Material material, FoliageRenderLayer layer );
}
