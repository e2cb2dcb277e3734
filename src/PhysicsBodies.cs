/*
 * These extension methods let any PhysicsBody3D read or write its linear velocity and test whether
 * it is airborne. Each picks the property to use from the body's concrete type.
 */
using Godot;


namespace Welnevio
{
    public static class PhysicsBodies
    {
         
        /// <summary>
        /// Only a CharacterBody3D can be in the air, and only when IsOnFloor is false after its
        /// last MoveAndSlide. Rigid bodies, physical bones and every other body report false.
        /// </summary>
        public static bool IsInAir( this PhysicsBody3D physicsBody3D )
        {
            if( physicsBody3D is RigidBody3D )
            {
                return false;
            }

            if( physicsBody3D is CharacterBody3D )
            {
                CharacterBody3D characterBody3D = physicsBody3D as CharacterBody3D;

                return ! characterBody3D.IsOnFloor();
            }

            if( physicsBody3D is PhysicalBone3D )
            {
                return false;
            }

            return false;

        }

        /// <summary>
        /// Static bodies report ConstantLinearVelocity, the velocity they impart to touching bodies
        /// rather than their own motion. Body types not listed return zero.
        /// </summary>
        public static Vector3 GetVelocity( this PhysicsBody3D physicsBody3D )
        {
            if( physicsBody3D is RigidBody3D )
            {
                RigidBody3D rigidBody = ( physicsBody3D as RigidBody3D );

                return rigidBody.LinearVelocity;
            }

            if( physicsBody3D is CharacterBody3D )
            {
                return ( physicsBody3D as CharacterBody3D ).Velocity;
            }

            if( physicsBody3D is PhysicalBone3D )
            {
                return ( physicsBody3D as PhysicalBone3D ).LinearVelocity;
            }

            if( physicsBody3D is StaticBody3D )
            {
                return ( physicsBody3D as StaticBody3D ).ConstantLinearVelocity;
            }

            return Vector3.Zero;

        }

        /// <summary>
        /// Writes the same property that GetVelocity reads; for a body of any other type the call
        /// does nothing.
        /// </summary>
        public static void SetVelocity( this PhysicsBody3D physicsBody3D, Vector3 velocity)
        {
            if( physicsBody3D is RigidBody3D )
            {
                ( physicsBody3D as RigidBody3D ).LinearVelocity = velocity;
                return;
            }

            if( physicsBody3D is CharacterBody3D )
            {
                ( physicsBody3D as CharacterBody3D ).Velocity = velocity; 
                return;
            }

            if( physicsBody3D is PhysicalBone3D )
            {
                ( physicsBody3D as PhysicalBone3D ).LinearVelocity = velocity; 
                return;
            }

            if( physicsBody3D is StaticBody3D )
            {
                ( physicsBody3D as StaticBody3D ).ConstantLinearVelocity = velocity; 
                return;
            }
        }



    }
}
