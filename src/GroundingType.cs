using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// Decides whether a Grounding's body stands on the ground, and fills the given hit list.
/// </summary>
[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCGroundReset.svg" )]
public abstract partial class GroundingType:Resource
{
	/// <summary>
	/// collisionData holds preallocated entries; its Count is the most hits that are recorded.
	/// </summary>
	protected abstract bool _IsGrounded( Grounding grounding, List<CollisionData> collisionData );

	public bool IsGrounded( Grounding grounding, List<CollisionData> collisionData )
	{
		return _IsGrounded( grounding, collisionData );
	}
}
