/*
 * Holds one ray or motion hit (collider, normal, point, shape, RID) and runs repeated ray queries
 * that walk through every object along a segment. FindCollision and both MultiRayCast overloads
 * call Get for each query. After a hit they add that hit's RID to the query's exclude list and
 * write the list back, so the next IntersectRay returns the next object further along. The list
 * overload reuses entries made by ForMaxHits, while the other methods allocate new ones. The
 * static helpers read the layer and mask bitfields from both CSG shapes and collision objects.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{

    public class CollisionData
    {
        /// <summary>
        /// Check this before reading the other fields: on a miss, Get clears only this flag and
        /// leaves the rest from the previous hit.
        /// </summary>
        public bool hasCollision;
        public Node collider;
        public Vector3 normal;
        public Vector3 position;
        public Shape3D shape;
        public Rid rid;

        /// <summary>
        /// Copies the contact at collisionIndex from a move result. An index at or past
        /// GetCollisionCount, for example 1 when only one contact exists, resets this instance
        /// instead.
        /// </summary>
        public void CopyFrom( KinematicCollision3D kinematicCollision3D, int collisionIndex = 0 )
        {
            if( kinematicCollision3D.GetCollisionCount() <= collisionIndex )
            {
                Reset();
                return;
            }

            hasCollision =  true;
            position = kinematicCollision3D.GetPosition( collisionIndex );
            normal = kinematicCollision3D.GetNormal( collisionIndex );
            collider = kinematicCollision3D.GetCollider( collisionIndex ) as Node;
            rid =  kinematicCollision3D.GetColliderRid( collisionIndex );
            // GetColliderShape yields the shape owner node, so shape stays null when that owner is
            // not a CollisionShape3D.
            shape =  ( kinematicCollision3D.GetColliderShape( collisionIndex ) as CollisionShape3D )?.Shape;
        }

        void Reset()
        {
            hasCollision = false;
            position = Vector3.Zero;
            // A reset normal points up, so it stays unit length instead of becoming zero.
            normal = Vector3.Up;
            collider = null;
            rid = default;
            shape = null;
        }

        /// <summary>
        /// Copies every field from another instance, or resets when the source holds no hit.
        /// </summary>
        public void CopyFrom( CollisionData collisionData )
        {
            if( ! collisionData.hasCollision )
            {
                Reset();
                return;
            }

            hasCollision =  true;
            position = collisionData.position;
            normal = collisionData.normal;
            collider = collisionData.collider;
            rid =  collisionData.rid;
            shape = collisionData.shape;
        }


        /// <summary>
        /// Preallocates maxHits empty entries, which the list overload of MultiRayCast fills in
        /// place; zero or a negative count gives an empty list.
        /// </summary>
        public static List<CollisionData> ForMaxHits( int maxHits )
        {
            List<CollisionData> collisions = new List<CollisionData>();

            for( int i = 0; i < maxHits; ++i )
            {
                collisions.Add(new CollisionData());
            }

            return collisions;
        }

        /// <summary>
        /// CsgShape3D is not a CollisionObject3D, so both types are tested; for any other node
        /// GetCollisionMask returns 0.
        /// </summary>
        public static bool HasCollisionMask( Node n )
        {
            return n is CsgShape3D || n is CollisionObject3D;
        }

        public static uint GetCollisionMask( Node n )
        {
            if( n is CsgShape3D )
            {
                return ( n as CsgShape3D ).CollisionMask;
            }
            else if( n is CollisionObject3D )
            {
                return ( n as CollisionObject3D ).CollisionMask;
            }

            return 0;
        }
        
        /// <summary>
        /// Covers the same two node types as HasCollisionMask.
        /// </summary>
        public static bool HasCollisionLayer( Node n )
        {
            return n is CsgShape3D || n is CollisionObject3D;
        }

        public static uint GetCollisionLayer( Node n )
        {
            if( n is CsgShape3D )
            {
                return ( n as CsgShape3D ).CollisionLayer;
            }
            else if( n is CollisionObject3D )
            {
                return ( n as CollisionObject3D ).CollisionLayer;
            }

            return 0;
        }

        public void Get( PhysicsRayQueryParameters3D ray, PhysicsDirectSpaceState3D physicsState )
        {
            // IntersectRay returns an empty dictionary on a miss, so a missing collider key means
            // no hit.
            var result = physicsState.IntersectRay( ray );

            if( ! result.ContainsKey( "collider" ) )
            {
                hasCollision = false;
                return;
            }

            Node collider = result["collider"].As<Node>();

            if( collider == null )
            {
                hasCollision = false;
                return;
            }

            hasCollision = true;

            this.collider = collider;
            normal = result["normal"].AsVector3();
            position = result["position"].AsVector3();
            var shapeOwner = collider as CollisionObject3D;
            // The result's shape index is mapped to its shape owner id and then to the owner node.
            // Colliders that are not CollisionObject3D, such as CSG shapes, get a null shape.
            shape = shapeOwner == null ? null : ( shapeOwner.ShapeOwnerGetOwner( shapeOwner.ShapeFindOwner( result["shape"].AsInt32() ) ) as CollisionShape3D )?.Shape;
            rid = result["rid"].AsRid();
        }

        /// <summary>
        /// Returns the nearest hit along the ray that the predicate accepts. If wall A is hit first
        /// and rejected, A's RID is excluded and the query repeats, so floor B behind it comes
        /// next. Returns null on a miss or after 10000 rejected hits.
        /// </summary>
        public static CollisionData FindCollision( World3D world, PhysicsRayQueryParameters3D rayParameters, Func<CollisionData, bool> predicate )
        {
            var physicsState = world.DirectSpaceState;

            var exclude = rayParameters.Exclude;

            int maxIterations = 10000;

            for( int i = 0; i < maxIterations; ++ i )
            {
                // The exclude list grows on each pass, so it is written back before every query.
                rayParameters.Exclude = exclude;

                CollisionData cd = new CollisionData();
                cd.Get( rayParameters, physicsState );

                if( ! cd.hasCollision )
                {
                    return null;
                }

                var result = predicate( cd );

                if( result )
                {
                    return cd;
                }

                exclude.Add( cd.rid );
            }

            return null;
        }

        /// <summary>
        /// Fills the caller's entries in hit order and returns how many were filled, up to
        /// collisionsOutput.Count. With four entries and two objects on the ray it returns 2: entry
        /// 2 has hasCollision false and entry 3 keeps whatever it held.
        /// </summary>
        public static int MultiRayCast( World3D world, PhysicsRayQueryParameters3D rayParameters, List<CollisionData> collisionsOutput )
        {
            var physicsState = world.DirectSpaceState;

            var exclude = rayParameters.Exclude;

            int numResults = 0;

            for( int i = 0; i < collisionsOutput.Count; ++ i )
            {
                rayParameters.Exclude = exclude;

                CollisionData  collisionData = collisionsOutput[ i ];

                collisionData.Get( rayParameters, physicsState );

                if( ! collisionData.hasCollision )
                {
                    return i;
                }

                exclude.Add( collisionData.rid );

                numResults ++;
            }

            return numResults;
        }


        /// <summary>
        /// Collects up to maxHits newly allocated hits, nearest first, and stops at the first miss.
        /// </summary>
        public static List<CollisionData> MultiRayCast( World3D world, PhysicsRayQueryParameters3D rayParameters, int maxHits = 100 )
        {
            var physicsState = world.DirectSpaceState;

            var exclude = rayParameters.Exclude;

       
            var results = new List<CollisionData>();

            for( int i = 0; i < maxHits; ++ i )
            {
                rayParameters.Exclude = exclude;

                CollisionData cd = new CollisionData();
                cd.Get( rayParameters, physicsState );

                if( ! cd.hasCollision )
                {
                    return results;
                }

                exclude.Add( cd.rid );
                results.Add( cd );
            }

            return results;
        }

    }
}
