using Godot;

namespace Welnevio;

/// <summary>
/// Receives collisions that a moving body reports for it (e.g. a Projectile) and triggers
/// onCollisionEnter.
/// </summary>
[Tool]
[GlobalClass]
public partial class Collider:Node3D
{
	[Export]
	public Action onCollisionEnter;

	public void TriggerOnCollisionEnter( Node source, KinematicCollision3D collision )
	{
		Action.Trigger( onCollisionEnter );
	}
}
