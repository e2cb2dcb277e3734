/*
 * Sizes a capsule mesh on trigger so it spans two nodes: the height is their distance plus two end
 * radii, and the radius is half that height, capped at maxRadius.
 */
using Godot;
using System;
using System.Reflection.Metadata;

namespace Welnevio
{
[Tool]
[GlobalClass]
public partial class DistanceToCapsuleSize:Action
{
  [Export] public Node3D sourceA;
  [Export] public Node3D sourceB;
  [Export] public CapsuleMesh target;
  [Export] public float endRadius = 1;

  [Export] public float maxRadius = 1;

  protected override void _OnTrigger()
  {
    if( sourceA == null || sourceB == null || target == null )
    {
      return;
    }

    var dif = sourceB.GlobalPosition - sourceA.GlobalPosition;

    var heightDif = dif.Length() + endRadius * 2;
    
    target.Height = heightDif;

    // With distance 0.5 and endRadius 0.2, the height is 0.9 and the radius is min(0.45, 1) =
    // 0.45.
    target.Radius = Mathf.Min( heightDif / 2, maxRadius );
  }
}

}
