/*
 * Abstract resource whose subclasses work out a jump strength for a given jump.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]

public abstract partial class JumpStrength:Resource
{ 
	public abstract float GetJumpStrength( Jump jump );
}
