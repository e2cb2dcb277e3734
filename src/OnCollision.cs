/*
 * Tracks the nodes inside an Area3D that the Selector accepts, and fires the exported Actions and
 * matching EventSlot dispatches on enter, while inside, and on exit. _Ready routes both area and
 * body signals to the same two handlers. On entry, a per-node closure is registered as a
 * TimeLineManager process callback and kept in _inside so that exit can unregister that exact
 * delegate.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
    [Tool]
    [GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/OnEvent.svg" )]
    public partial class OnCollision:Node, iNodeState
    {
        [Export]public Area3D area;
        [Export]public Selector selector;
        [Export]public Action onEntered;
        [Export]public Action onInside;
        [Export]public Action onExit;

        public readonly EventSlot<Node> onEnteredSlot = new EventSlot<Node>();
        public readonly EventSlot<Node> onInsideSlot = new EventSlot<Node>();
        public readonly EventSlot<Node> onExitSlot = new EventSlot<Node>();

		/// <summary>
		/// Keyed by node so that exit finds the same delegate instance that was added; a second
		/// entry for a node overwrites its stored delegate.
		/// </summary>
		private Dictionary<Node, System.Action> _inside = new Dictionary<Node, System.Action>();
        private List<Node> _nodes = new List<Node>();

		public List<Node> GetNodesInside()
		{
            // Reassigns the list without null or freed nodes, which can leave without firing an
            // exit signal.
            _nodes = Lists.Filter<Node>( _nodes ,n => n != null && GodotObject.IsInstanceValid( n ) );

			return _nodes;
		}

        public void OnNodeStateChanged()
        {
            // Clears the list if either processing flag is off or the node is disabled.
            if ( !IsProcessing() || !IsPhysicsProcessing() || ProcessMode == ProcessModeEnum.Disabled )
            {
                Nodes.LogInfo( this , "Clearing nodes" );
                _nodes.Clear();
            }
        }

        public override void _Ready()
        {
            if ( area == null )
            {
                return;
            }

            area.AreaEntered += TriggerOnEnter;
            area.BodyEntered += TriggerOnEnter;
            
            area.AreaExited += TriggerOnExited;
            area.BodyExited += TriggerOnExited;
        }

        void TriggerOnEnter( Node n )
        {
            if ( !Math3D.IsValid( area.GlobalPosition ) )
            {
                return;
            }

            if ( !Selector.IsSelecting( selector , n ) )
            {
                return;
            }

            // Keeps one list entry per node even when it enters more than once.
            if ( !_nodes.Contains( n ) )
            {
                _nodes.Add( n );
            }
            
            Action.Trigger( onEntered );
            this.onEnteredSlot.DispatchEvent( n );
            
            if ( onInside == null )
            {
                return;
            }

            var manager = Unique<TimeLineManager>.Get();

            if ( manager == null )
            {
                return;
            }

           // Captures n, so each node's callback dispatches its own node on every process tick.
           System.Action action = ()=>
            {
                Action.Trigger( onInside );
                onInsideSlot.DispatchEvent( n );               
            };
            

            _inside[ n ] = action;

            

            manager.AddProcessCallback( action );
        }

        void TriggerOnExited( Node n )
        {
            // Removes the node before the selector check, so it leaves the list even if the
            // selector now rejects it.
            _nodes.Remove( n );



            if ( Selector.IsSelecting( selector , n ) )
            {
                Action.Trigger( onExit );
                this.onExitSlot.DispatchEvent( n );
            }

            // Nodes that registered no callback on entry stop here.
            if ( !_inside.ContainsKey( n ) )
            {
                return;
            }

            var manager = Unique<TimeLineManager>.Get();

            if ( manager == null )
            {
                return;
            }

            var a = _inside[ n ];
            manager.RemoveProcessCallback( a );
            _inside.Remove( n );
        }
    }
}
