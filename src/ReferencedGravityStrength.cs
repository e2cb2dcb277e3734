/*
 * Scales another strength resource by multiplier and passes the same Gravity through, so
 * references can nest; multiplier 2 over Earth strength gives about 19.61.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass][Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]
public partial class ReferencedGravityStrength:GravityStrength
{
    [Export] public GravityStrength referencedStrength;
    [Export] public float multiplier = 1;

    public override float GetGravityStrength( Gravity gravity ) 
    {
        return multiplier * referencedStrength.GetGravityStrength( gravity );
    }

}
