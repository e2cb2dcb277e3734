/*
 * Returns the exported strength as it is, defaulting to Earth gravity, without reading the calling
 * Gravity action.
 */
using Godot;

namespace Welnevio; 

[Tool]
[GlobalClass][Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]
public partial class RawGravityStrength:GravityStrength
{
    [Export] public float strength = Gravity.EarthGravity;

    public override float GetGravityStrength( Gravity gravity ) 
    {
        return strength;
    }

}
