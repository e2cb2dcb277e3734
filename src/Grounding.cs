using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// Checks on every physics frame whether body stands on the ground, through groundingType, or
/// through the body's own floor check when no type is set.
/// </summary>
[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCGroundReset.svg" )]
public partial class Grounding:Node
{
	[Export]
	public CharacterBody3D body;

	[Export]
	public GroundingType groundingType;

	/// <summary>
	/// The most ground hits recorded per check.
	/// </summary>
	[Export]
	public int maxHits = 1;

	[ExportGroup( "Read Only" )]
	[Export]
	public bool isGrounded = false;

	List<CollisionData> _collisionData;

	public override void _PhysicsProcess( double delta )
	{
		if ( Engine.IsEditorHint() || body == null )
		{
			return;
		}

		if ( groundingType == null )
		{
			isGrounded = body.IsOnFloor();
			return;
		}

		if ( _collisionData == null || _collisionData.Count != maxHits )
		{
			_collisionData = CollisionData.ForMaxHits( maxHits );
		}

		isGrounded = groundingType.IsGrounded( this, _collisionData );
	}
}
