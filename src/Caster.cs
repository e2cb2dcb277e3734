using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// Base of nodes that find colliders (rays, areas). Subclasses fill _collisions and set
/// _noCollisions to the number of valid entries at its start; readers such as Pointer get the
/// colliders sorted by distance to this node, nearest first.
/// </summary>
[Tool]
[GlobalClass]
public partial class Caster:Node3D
{
	/// <summary>
	/// Only colliders this selector selects are kept; without a selector every collider is kept.
	/// </summary>
	[Export]
	public Selector selector;

	protected List<CollisionData> _collisions = new List<CollisionData>();
	protected int _noCollisions = 0;

	public int NumColliders()
	{
		return _noCollisions;
	}

	public Node GetCollider( int index )
	{
		return _collisions[ index ].collider;
	}

	public bool IsSelected( Node node )
	{
		return Selector.IsSelecting( selector, node );
	}

	public bool IsSelected( CollisionData collisionData )
	{
		return IsSelected( collisionData.collider );
	}

	/// <summary>
	/// Sorts the valid entries by the distance of their hit position to this node.
	/// </summary>
	public void SortCollisions()
	{
		var origin = GlobalPosition;
		_collisions.Sort( 0, _noCollisions, Comparer<CollisionData>.Create(
			( a, b ) => a.position.DistanceSquaredTo( origin ).CompareTo( b.position.DistanceSquaredTo( origin ) )
		) );
	}
}
