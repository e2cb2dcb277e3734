/*
 * Godot resource that bundles force and freeze curves over time with a maximum force, a duration
 * and a direction.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/CCGravity.svg")]
public partial class ImpactForce:Resource
{
	[Export]public Curve forceOverTime;
	[Export]public float maxForce;

	[Export]public Curve freezeOverTime;
	
	[Export]public float duration;
	[Export]public Vector3 direction;
}
