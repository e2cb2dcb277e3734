/*
 * Maps the current wind from the WindManager singleton onto a GPU particle system each time the
 * action is triggered. Wind speed in km/h scales the emission amount, emission direction, spread
 * and initial velocity, each starting from its no-wind base value.
 */
using Godot;
using System;

namespace Welnevio;

[Tool]
[GlobalClass][Icon("res://addons/welnevio_action_library/Icons/WindManager.svg")]
public partial class WindToGPUParticles:Action
{
    [Export] public GpuParticles3D particles3D;

    [Export] public float maxKMH = 100.0f;
    [Export] public float noWindRatio = 0.5f;
    [Export] public Vector3 noWindDirection = Vector3.Zero;
    [Export] public float windDirectionInfluence = 0.1f;
    [Export] public float noWindSpread = 45f;
    [Export] public float windSpeedToSpread = 0.1f;
    [Export] public Vector2 noWindInitialVelocity = new Vector2( 0, 1.0f );
    [Export] public Vector2 windSpeedToVelocity = new Vector2( 5, 50.0f );

    protected override void _OnTrigger()
    {
        if ( particles3D == null ){ return;}
        // Requires the particle system's process material to be a ParticleProcessMaterial, or the
        // cast throws.
        var mat = ( ParticleProcessMaterial ) particles3D.ProcessMaterial;

        var wind = Unique< WindManager >.Get();

        var windKMH = wind.data.windSpeed.GetKMH();
        var dir = Math2D.To3DXZ( wind.data.windDirection );

        // The ratio clamps at maxKMH. For example, with the defaults at 50 km/h the blend factor
        // is 0.5, giving an amount ratio of 0.75. At 100 km/h or more it stays at 1.
        particles3D.AmountRatio = Mathf.Lerp( noWindRatio, 1.0f, MathX.Clamp01( windKMH / maxKMH ) );
        mat.Direction = noWindDirection + ( windKMH * dir ) * windDirectionInfluence;
        mat.Spread = noWindSpread + ( windKMH * windSpeedToSpread );

        // X becomes the minimum and Y the maximum. For example, at 10 km/h with the defaults, vel
        // = (0,1) + (50,500) = (50,501).
        var vel = noWindInitialVelocity + ( windKMH * windSpeedToVelocity );

        mat.InitialVelocityMin = vel.X;
        mat.InitialVelocityMax = vel.Y;
    }
}
