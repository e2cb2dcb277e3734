/*
 * When triggered, this enables or disables a 3D physics body on a later idle call: it configures
 * node state with one shared flag, freezes or unfreezes rigid bodies, and optionally overwrites
 * the body's collision layer and mask. Editor buttons clear those stored values or copy them from
 * the body.
 */
using System;
using Godot;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	[Icon( "res://addons/welnevio_action_library/Icons/SetNodeState.svg")]
	public partial class SetPhysicsState:Action
	{
		public enum PhysicsState
		{
			Physics_Enabled,
			Physics_Disabled
		}
		[Export] public PhysicsBody3D physicsBody;
		[Export] public PhysicsState state = PhysicsState.Physics_Disabled;
		[ExportGroup( "Collisions" )]
		[Export] public bool setCollisions;
		[Export(PropertyHint.Layers3DPhysics)] public uint collisionLayer;
		[Export(PropertyHint.Layers3DPhysics)] public uint collisionMask;

		[ExportToolButton("Clear Collisions")]
		public Callable clearCollisionsButton => Callable.From (() => {
			collisionLayer = 0;
			collisionMask = 0;
		});
		
		[ExportToolButton("Copy Collisions From Physics Body")]
		public Callable copyCollisionsButton => Callable.From (() => {
			collisionLayer = physicsBody.CollisionLayer;
			collisionMask = physicsBody.CollisionMask;
		});
		
		protected override void _OnTrigger()
		{
			// Defers the changes to idle time, after the current frame's processing.
			CallDeferred( MethodName.SetStates );
		}

		private void SetStates()
		{
			var enable = state == PhysicsState.Physics_Enabled;
			var enableT = enable ? Trillean.True : Trillean.False;

			NodeState.Configure(physicsBody,
			enableT,
			enableT,
			enableT,
			enableT,
			Trillean.Any,
			false,
			ProcessModeEnum.Inherit
			);

			if( physicsBody is RigidBody3D rigidbody )
			{
				// A disabled rigid body is frozen, so it stops simulating.
				rigidbody.Freeze = !enable;
			}

			if( setCollisions )
			{
				physicsBody.CollisionLayer = collisionLayer;
				physicsBody.CollisionMask  = collisionMask;
			}
		}
	}
}
