/*
 * Sets a 3D audio player from a physics body's speed each frame, inside _Process. The speed is
 * smoothed, scaled while the body is airborne, and then mapped through curves to linear volume and
 * pitch scale.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class VelocityToSound:Action
{
    [Export] public PhysicsBody3D velocitySource;
    [Export] public bool ensurePlaying = true;

    [Export] public AudioStreamPlayer3D target;
    [Export] public Curve velocityToVolumeLinear;
    [Export] public Curve velocityToPitchScale;
    [Export] public Smoothing velocitySmoothing;
    /// <summary>
    /// This is not initialized, so it defaults to 0, which drops airborne speed to 0.
    /// </summary>
    [Export] public float inAirMultiply;

    public override void _Process( double delta )
    {
        if ( velocitySource == null || target == null )
        {
           return;
        }

        var raw = PhysicsBodies.GetVelocity( velocitySource ).Length();
        var velocity = Smoothing.Apply( velocitySmoothing, raw, (float) delta );
        
        if ( PhysicsBodies.IsInAir( velocitySource ) )
        {
            // For example, a smoothed speed of 4 with a multiplier of 0.5 samples the curves at 2.
            velocity *= inAirMultiply;
        }

        // A missing curve leaves volume or pitch at 1.
        var velocityToVolumeLinear = this.velocityToVolumeLinear == null ? 1 : this.velocityToVolumeLinear.Sample( velocity );
        var velocityToPitchScale   = this.velocityToPitchScale   == null ? 1 : this.velocityToPitchScale.Sample( velocity );

        // Playback is only started here and never stopped, so a player at volume 0 keeps playing.
        if ( ensurePlaying && velocityToVolumeLinear > 0 && !target.Playing )
        {
            target.Playing = true;
        }

        target.VolumeLinear = velocityToVolumeLinear;
        target.PitchScale   = velocityToPitchScale;
    }

}
