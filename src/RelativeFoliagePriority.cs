/*
 * Foliage priority resource that holds an integer offset, exported to the editor.
 */
using Godot;
using System.Numerics;
using Vector3 = Godot.Vector3;

namespace Welnevio;

[Tool, GlobalClass,Icon("res://addons/welnevio_action_library/Icons/Scatterer.svg")]
public partial class RelativeFoliagePriority:FoliagePriority
{
  [Export]
  public int offset;
}
