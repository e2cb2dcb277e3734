using Godot;

namespace Welnevio;

/// <summary>
/// Receives collisions that a moving body reports for it (e.g. a Projectile) and triggers
/// onCollisionEnter. The last collision is kept for the triggered actions to read.
/// </summary>
[Tool]
[GlobalClass]
public partial class Collider:Node3D
{
	[Export]
	public Action onCollisionEnter;

	[ExportGroup( "Read Only" )]
	[Export]
	public Node lastSource;

	public CollisionData lastCollision = new CollisionData();

	public void TriggerOnCollisionEnter( Node source, KinematicCollision3D collision )
	{
		lastSource = source;
		lastCollision.CopyFrom( collision );

		Action.Trigger( onCollisionEnter );
	}
}
