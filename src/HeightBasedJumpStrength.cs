/*
 * Computes the upward speed needed to reach height, using the jump's gravity minus half the
 * air-control gravity scaled by airControlAmount.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  [Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg" )]
  public partial class HeightBasedJumpStrength:JumpStrength
  {
    [Export]
    public float height = 1;

    [Export]
    public float airControlAmount = 1;

    public override float GetJumpStrength( Jump jump )
    {      
      // Without a gravity or strength source, Earth gravity is used.
      var g= jump.gravity == null || jump.gravity.strength == null ? Gravity.EarthGravity : jump.gravity.strength.GetGravityStrength( jump.gravity );

      if( airControlAmount > 0 )
      {
        var airG = jump.airControlGravityStrength.GetGravityStrength( jump.gravity ) * 0.5f;

        g -= airG * airControlAmount;
      }

      // Solves v² = 2gh; for example, g 10 and height 2 give sqrt(40) ≈ 6.32.
      return Mathf.Sqrt(2 * g * height);
    }
  }
}
