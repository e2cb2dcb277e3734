/*
 * Turns an exported height and duration into a jump strength.
 */
using Godot;


namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]

public partial class HeightDurationJumpStrength:JumpStrength
{
    [Export]
    public HeightDuration heightDuration;

    /// <summary>
    /// For example, a height of 1 and a duration of 0.5 give 4.
    /// </summary>
    public override float GetJumpStrength( Jump jump )=> heightDuration.height * 2 / heightDuration.duration;
}
