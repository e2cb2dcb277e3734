/*
 * Gives standard Earth gravity scaled by multiply and ignores the calling Gravity action; for
 * example, multiply 0.5 yields about 4.903.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass][Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]
public partial class EarthGravityStrength:GravityStrength
{
    [Export] public float multiply = 1;

    public override float GetGravityStrength( Gravity gravity ) 
    {
        return Gravity.EarthGravity * multiply;
    }

}
