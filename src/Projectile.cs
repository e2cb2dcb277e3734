/*
 * Moves a character body straight along its global forward axis at a constant speed each physics
 * frame and reacts to the first contact.
 */
using System;
using Godot;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    public partial class Projectile : CharacterBody3D
    {
        [Export]
        public float speed;

        [Export]
        public bool disableOnCollision = false;

        [Export]
        public bool disabled = false;

        [Export]
        public Collider collider;

        [Export]
        public Action onCollision;

        [Export]
        public bool runInEditor = false;

        public override void _PhysicsProcess(double delta)
        {
            // In the editor it moves only when runInEditor is set.
            if( disabled || ( Engine.IsEditorHint() && ! runInEditor ))
            {
                return;
            }
            
            Vector3 movement = this.GlobalForward() * speed * (float) delta;
            // Performs the real move with a 0.001 safe margin and at most one reported collision;
            // k is null when the path was free.
            KinematicCollision3D k = MoveAndCollide( movement, false, 0.001f, false, 1 ); 

            if( k == null )
            {
                return;
            }

            if( collider != null )
            {
                collider.TriggerOnCollisionEnter( this, k );
            }

            Action.Trigger( onCollision );

            // Once disabled, later frames return before moving.
            if( disableOnCollision )
            {
                disabled = true;
            }

        }
    }
}
