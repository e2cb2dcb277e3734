/*
 * Drives a Godot character by running its action child nodes on each frame or physics tick, then
 * easing a separate graphics node toward the physics body's position and rotation. Each action
 * whose checks pass gets this controller and is triggered in child order, and smoothing follows.
 * The process step also records the graphics height while grounded and places an optional node at
 * the graphics position, pinned to that height.
 */
using Godot;
using Godot.Collections;

namespace Welnevio
{
    [Tool]
    [GlobalClass, Icon("res://addons/welnevio_action_library/Icons/CharacterController.svg")]
    public partial class CharacterController:Node
    {
        public enum CharacterUpdateMode
        {
            Process,
            Physics_Process   

        };

        [Export]
        public CharacterBody3D body;
        [Export]
        public Grounding grounding;
        [Export]
        public CharacterController.CharacterUpdateMode characterUpdateMode =
            CharacterController.CharacterUpdateMode.Process;

        [Export]
        public Node actionsContainer;

        [Export]
        public Node3D graphics;
        [Export]
        public Smoothing rotationSmoothing;        
        
        [Export]
        public Smoothing positionSmoothing;

        [Export]
        public Node3D groundedTransform;

        [Export]
        public float lastGroundedHeight = 0;

        public float delta;

        /// <summary>
        /// Uses the Grounding node's result when one is set, and otherwise falls back to the body's
        /// floor contact, so body must be assigned.
        /// </summary>
        public bool isGrounded
        {
            get
            {
                if ( grounding != null )
                {
                    return grounding.isGrounded;
                }
                
                return body.IsOnFloor();
            }
        }

        public override void _Process(double delta )
        {
            
            // Unlike the physics step, this has no editor check, so under [Tool] it also runs in
            // the editor, including actions in Process mode.
            if ( graphics == null || body == null )
            {
                return;
            }

            if ( characterUpdateMode == CharacterUpdateMode.Process )
            {
                ProcessActions( (float) delta );
            }

            // Keeps the last grounded graphics Y while airborne. For example, a jump starting at
            // Y=2 leaves groundedTransform at Y=2 under the character until it lands.
            if ( isGrounded )
            {
                lastGroundedHeight = graphics.GlobalPosition.Y;
            }

            AssignGroundedTransform();
        }

        void SmoothPose( float delta )
        {
            var l = delta;

            // The graphics node follows the body, while the body itself is left where the actions
            // moved it.
            graphics.GlobalPosition = Smoothing.Apply
            (
                positionSmoothing , body.GlobalPosition , l
            );
            
            graphics.SetGlobalQuaternion ( Smoothing.Apply
            (
                rotationSmoothing , body.GlobalQuaternion() , l
            ));
        }

        void AssignGroundedTransform()
        {
            if ( groundedTransform == null )
            {
                return ;
            }
            var gp = graphics.GlobalPosition;
            gp.Y = lastGroundedHeight;
            groundedTransform.GlobalPosition = gp;

            groundedTransform.SetGlobalQuaternion( graphics.GlobalQuaternion() );
            
        }

        public override void _PhysicsProcess(double delta )
        {
            if ( Engine.IsEditorHint() || graphics == null  || body == null )
            {
                return;
            }

            if ( characterUpdateMode == CharacterUpdateMode.Physics_Process )
            {
                ProcessActions( (float) delta );
            }
        }

        void ProcessActions( float delta )
        {            
            // Stored so that actions can read this step's length through the controller they are
            // given.
            this.delta = (float)delta;
            ( actionsContainer == null ? this : actionsContainer ).ForEachDirectChild<CharacterControllerAction>
            ((CharacterControllerAction  c) =>
            {
                // A disabled action is skipped, then condition and sceneCondition are tested in
                // turn, and a null condition counts as passing.
                if ( ! c.enabled )
                {
                    return;
                }
                
                if ( c.condition != null && ( ! c.condition.Evaluate() ) )
                {
                    return;
                }

                if ( c.sceneCondition != null && ( ! c.sceneCondition.Evaluate() ) )
                {
                    return;
                }

                // The controller is assigned just before each trigger, so actions need no earlier
                // setup.
                c.SetCharacterController( this );
                c.Trigger();
            });   
            // Smoothing runs after all actions, so the graphics chase the body's final pose for
            // this step.
            SmoothPose( delta );
        }
    }
}
