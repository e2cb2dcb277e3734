/*
 * Derives gravity from h = g t²/2 as g = 2h/t², so height 2 over duration 0.5 gives 2*2/0.25 = 16.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass][Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]
public partial class HeightDurationGravityStrength:GravityStrength
{
    [Export] public HeightDuration heightDuration;
    public override float GetGravityStrength( Gravity gravity ) 
    {
        return 2 * heightDuration.height / ( heightDuration.duration * heightDuration.duration );
    }
}
