/*
 * Drops each visible scatter point onto physics colliders by casting a ray from it. Points whose
 * ray finds no accepted collider are hidden, as are points whose surface normal lies too close to
 * a given direction. The rest move to the hit position, with their rotation turned toward the
 * surface normal. One ray query object serves every point, and only its From and To change per
 * point. Points are changed in place and the same list is returned, so the scatterer can sit in a
 * chain.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
	[Tool, GlobalClass]
	public partial class ProjectOnColliders:Scatterer
	{
		protected override List<ScatterPoint> _Scatter( List<ScatterPoint> points, Scatterer root )
		{
			var world = GetWorld3D();

			var ray = new PhysicsRayQueryParameters3D();
			ray.CollideWithAreas = collideWithAreas;
			ray.CollideWithBodies = collideWithBodies;
			ray.HitFromInside = hitFromInside;
			ray.HitBackFaces = hitBackFaces;

			var direction = rayDirection.Normalized();

			var normalizedSteepNormalDirection = steepNormalDirection.Normalized();
			// This is the cosine of the angle. At 60 degrees the threshold is 0.5, so a normal
			// within 60 degrees of the steep direction gives a dot product of at least 0.5 and is
			// discarded.
			var steepNormalRemovalTreshold = Mathf.Cos( Mathf.DegToRad( steepNormalRemovalAngle ) );

			points.ForEach
			(
				( ScatterPoint p ) =>
				{
					if( !p.visible )
						return;

					// With the defaults, a point at (0,5,0) casts from there to (0,-5,0).
					ray.From = p.globalPosition + rayOffset;
					ray.To = ray.From + direction * rayLength;
					var cull = CollisionData.FindCollision
					(
						world,
						ray,
						(CollisionData cd ) =>
						{
							if( !CollisionData.HasCollisionLayer( cd.collider ) )
								return false;

							// Colliders without a layer are rejected, and with collisionLayer left
							// at 0 every collider is rejected.
							return ( CollisionData.GetCollisionLayer( cd.collider ) & collisionLayer ) != 0 ;
						}
					);

					p.visible = cull != null ;

					if( !p.visible )
						return;
					
					if( discardSteepNormals && normalizedSteepNormalDirection.Dot( cull.normal ) >= steepNormalRemovalTreshold )
					{ 
						p.visible = false;
						return;
					}

					p.position = cull.position;
					p.useGlobalPosition = true;

					var alignedRotation = Math3D.AlignUp( p.rotation, cull.normal );
					// A weight of 0 keeps the old rotation, and 1 takes the surface-aligned one.
					p.rotation = p.rotation.Slerp( alignedRotation, rotationAlignment );
				}
			);

			return points;
		}


		[ExportGroup("Ray", "")]
		[Export(PropertyHint.None, "")]
		public Vector3 rayDirection = new Vector3( 0, -1, 0 );

		[Export(PropertyHint.None, "")]
		public float rayLength = 10;

		[Export(PropertyHint.None, "")]
		public Vector3 rayOffset = Vector3.Zero;

		[ExportGroup("Normal", "")]
		[Export(PropertyHint.Range, "0,1")]
		public float rotationAlignment = 1;

		[Export(PropertyHint.None, "")]
		public bool discardSteepNormals = true;

		[Export(PropertyHint.None, "")]
		public Vector3 steepNormalDirection = Vector3.Down;

		[Export(PropertyHint.Range, "0,180" )]
		public float steepNormalRemovalAngle;


		[ExportGroup("Collisions")]
		[Export(PropertyHint.Layers3DPhysics, "")]
		public uint collisionLayer;

		[Export(PropertyHint.None, "")]
		public bool collideWithAreas = true;

		[Export(PropertyHint.None, "")]
		public bool collideWithBodies = true;

		[Export(PropertyHint.None, "")]
		public bool hitFromInside = true;

		[Export(PropertyHint.None, "")]
		public bool hitBackFaces = true;
	}	
}
