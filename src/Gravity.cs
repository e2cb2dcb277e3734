/*
 * While airborne with a strength set, each trigger adds downward velocity from strength, or from
 * fallingStrength when one is set and the body is not rising.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass][Icon( "res://addons/welnevio_action_library/Icons/CCGravity.svg")]
public partial class Gravity:CharacterControllerAction
{
    public static readonly float EarthGravity = 9.80665f;

    [Export] public GravityStrength strength;
    [Export] public GravityStrength fallingStrength;

    protected override void _OnTrigger() 
    {
        if( isGrounded || strength is null )
        {
            return;            
        }

        // A vertical velocity of exactly 0 already picks fallingStrength.
        var str = body.Velocity.Y > 0 || fallingStrength is null ? strength : fallingStrength;

        AddVelocity( Vector3.Down * str.GetGravityStrength( this ), -1 );
    }
}
