/*
 * Tracks which areas and bodies overlap a Godot Area3D by keeping one collision record per
 * accepted entering node in the inherited _collisions list. Enters add a record and exits remove
 * one. After either change the list is re-sorted, then the entered or exited action fires,
 * followed by onCollisionsChanged.
 */
using Godot;
using System.Collections.Immutable;

namespace Welnevio
{
    [GlobalClass, Tool]
    public partial class AreaCaster : Caster, iNodeState
    {
        [Export]
        public Area3D area;

        [Export]
        public Action onCollisionsChanged;

        [Export]
        public Action onCollisionEntered;

        [Export]
        public Action onCollisionExited;

        [ExportGroup("Debugging")]
        [Export]
        public Node collider;

        [Export]
        public bool printColliderNames = false;
        

        public override void _Ready()
        {
            // Without an area no signals are connected, so the collision list stays empty.
            if ( area == null )
            {
                return;
            }

            area.AreaEntered += TriggerOnEnter;
            area.BodyEntered += TriggerOnEnter;

            // Exit signals go straight to the private handler, so unlike entries they are not
            // logged.
            area.AreaExited += _TriggerOnExited;
            area.BodyExited += _TriggerOnExited;
        }

        public void TriggerOnEnter( Node3D node3D )
        {
            Nodes.LogInfo( this, HierarchyName.Of( node3D, " ▸ " ) );
            _TriggerOnEnter( node3D ); 
        } 

        public void TriggerOnExited( Node3D node3D )
        {
            Nodes.LogInfo( this, HierarchyName.Of( node3D, " ▸ " ) );
            _TriggerOnExited( node3D ); 
        }         

        private void _TriggerOnEnter( Node3D n )
        {            
            if ( n == null )
            {
                return;
            }

            // A non-finite area position would make the derived position and normal meaningless,
            // so such entries are dropped.
            if ( area != null && ! area.GlobalPosition.IsValid())
            {
                return;
            }

            if ( ! IsSelected( n ) )
            {
                return;
            }

            var data = new CollisionData();
            
            data.hasCollision = true;            
            data.collider = n;
            // The midpoint of both origins, with the normal pointing from area to node: area at
            // (0,0,0) and node at (2,0,0) give position (1,0,0) and normal (1,0,0).
            data.position = ( area.GlobalPosition + n.GlobalPosition ) / 2;
            data.normal = ( n.GlobalPosition - area.GlobalPosition ).Normalized();

            _collisions.Add( data );
            _noCollisions = _collisions.Count;

            SortCollisions();

            onCollisionEntered?.Trigger();
            onCollisionsChanged?.Trigger();
        }

        private void _TriggerOnExited( Node n )
        {
            if ( n == null )
            {
                return;
            }

            // Matching is by collider reference, and only the first match is removed, so a node
            // added twice needs two exits.
            var index = _collisions.FindIndex( c => c.collider == n );

            if ( index == -1)
            {
                return;
            }   

            _collisions.RemoveAt( index );
            _noCollisions = _collisions.Count;

            SortCollisions();

            onCollisionExited?.Trigger();
            onCollisionsChanged?.Trigger();
        }

        public void OnNodeStateChanged()
        {
            // Clears when either processing flag is off or the node is disabled.
            if ( ! IsProcessing() || ! IsPhysicsProcessing() || ProcessMode == ProcessModeEnum.Disabled )
            {
                _collisions.Clear();
                _noCollisions = 0;
            }
        }
    }
}
