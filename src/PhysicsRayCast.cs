/*
 * Casts rays for a CharacterBody3D using its collision mask. Rays hit bodies only and exclude the
 * body itself, so a ray starting at its centre does not hit it first. Each method builds the query
 * parameters and passes them to CollisionData.MultiRayCast.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
    public class PhysicsRayCast
    {
        /// <summary>
        /// Returns the nearest hit between from and to, or null when nothing lies on the segment.
        /// </summary>
        public static CollisionData GetFirst( CharacterBody3D body, Vector3 from, Vector3 to )
        {
            World3D world = body.GetWorld3D();

            PhysicsRayQueryParameters3D rayParameters = new PhysicsRayQueryParameters3D
            {
                From =  from,
                To =  to,
                CollisionMask =  body.CollisionMask,
                CollideWithAreas = false,
                CollideWithBodies = true,
                Exclude = new Godot.Collections.Array< Rid >{ body.GetRid() }
            };

            List<CollisionData> list =  CollisionData.MultiRayCast( world, rayParameters, 1 );

            if( list.Count > 0 )
            {
                return list[ 0 ];
            }

            return null;

        }

        /// <summary>
        /// The ray starts at the body's global position and its length is the length of direction,
        /// so a direction of (0, -2, 0) tests two units straight down.
        /// </summary>
        public static CollisionData GetFirst( CharacterBody3D body, Vector3 direction)
        {
            Vector3 from = body.GlobalPosition;
            Vector3 to = from + direction;

            return GetFirst( body, from, to );
        }

        // Output will be the number of results
        public static int GetAll( List<CollisionData> outputCollisionData,  CharacterBody3D body, Vector3 from, Vector3 to )
        {
            // At most outputCollisionData.Count hits are filled, so the list must be filled
            // beforehand, for example with CollisionData.ForMaxHits.
            World3D world = body.GetWorld3D();

            PhysicsRayQueryParameters3D rayParameters = new PhysicsRayQueryParameters3D
            {
                From =  from,
                To =  to,
                CollisionMask =  body.CollisionMask,
                CollideWithAreas = false,
                CollideWithBodies = true,
                Exclude = new Godot.Collections.Array< Rid >{ body.GetRid() }
            };

            return CollisionData.MultiRayCast( world, rayParameters, outputCollisionData );
        }

        // Output will be the number of results
        public static int GetAll(List<CollisionData> outputCollisionData,  CharacterBody3D body, Vector3 direction)
        {
            // Same ray construction as the direction overload of GetFirst.
            Vector3 from = body.GlobalPosition;
            Vector3 to = from + direction;

            return GetAll( outputCollisionData, body, from, to );
        }
    }
}
