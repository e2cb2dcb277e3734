/*
 * Base resource that Gravity asks for a downward acceleration, passing itself as context.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass][Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]
public abstract partial class GravityStrength:Resource
{
    public abstract float GetGravityStrength( Gravity gravity );
}
