/*
 * Returns a fixed base strength scaled by an exported multiplier, and ignores the jump passed in.
 */
using Godot;


namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]

public partial class HumanJumpStrength:JumpStrength
{
    public static readonly float HumanAverageStrength = 3f;

    [Export] 
    public float humanPowerMultiply = 1;

    /// <summary>
    /// For example, a multiplier of 1.5 gives 4.5.
    /// </summary>
    public override float GetJumpStrength( Jump jump )=> HumanAverageStrength * humanPowerMultiply;
}
