/*
 * Action that tests a node against a selector and triggers one of two follow-up actions depending
 * on the result.
 */
using Godot;
using System;

namespace Welnevio
{
    [Tool][GlobalClass]
    public partial class EvaluateSelector:Action
    {
        [Export]
        public Node node;

        [Export]
        public Selector selector;

        [Export]
        public Action onSelected;

        [Export]
        public Action onNotSelected;

        protected override void _OnTrigger()
        {
            Nodes.LogInfo( this, "Evaluate" );

            // Without a node nothing is triggered, not even onNotSelected.
            if( node == null )
            {
                Nodes.LogInfo( this, "node == null" );
                return;
            }

            // A null selector counts as selecting, so onSelected runs.
            bool selects = Selector.IsSelecting( selector, node);

            Nodes.LogInfo( this, selects );
            
            if( selects )
            {
                Action.Trigger( onSelected );
            }
            else
            {
                Action.Trigger( onNotSelected );
            }
        }  
    }
}
