using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// Pushes the character with the impact forces added to it. Runs as a CharacterControllerAction,
/// so it is given its controller and pushes in the controller's update order. Each force
/// accelerates the body along its direction by maxForce times forceOverTime for duration seconds,
/// while freezeOverTime (0..1) holds back the body's own ground-plane velocity.
/// </summary>
[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCGravity.svg" )]
public partial class ImpactForces:CharacterControllerAction
{
	List<ImpactForce> _forces = new List<ImpactForce>();
	List<float> _elapsed = new List<float>();

	public void AddImpactForce( ImpactForce force )
	{
		_forces.Add( force );
		_elapsed.Add( 0 );
	}

	static float SampleOverTime( Curve curve, float phase, float noCurveValue )
	{
		if ( curve == null )
		{
			return noCurveValue;
		}

		return curve.Sample( Mathf.Lerp( curve.MinDomain, curve.MaxDomain, phase ) );
	}

	protected override void _OnTrigger()
	{
		for ( int i = _forces.Count - 1; i >= 0; i-- )
		{
			var force = _forces[ i ];

			var phase = force.duration <= 0 ? 1 : Mathf.Clamp( _elapsed[ i ] / force.duration, 0, 1 );

			var freeze = Mathf.Clamp( SampleOverTime( force.freezeOverTime, phase, 0 ), 0, 1 );

			var velocity = body.Velocity;
			velocity.X *= 1 - freeze;
			velocity.Z *= 1 - freeze;
			body.Velocity = velocity;

			var strength = force.maxForce * SampleOverTime( force.forceOverTime, phase, 1 );

			AddVelocity( force.direction.Normalized() * strength, -1 );

			_elapsed[ i ] += controller.delta;

			if ( _elapsed[ i ] >= force.duration )
			{
				_forces.RemoveAt( i );
				_elapsed.RemoveAt( i );
			}
		}
	}
}
