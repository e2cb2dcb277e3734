/*
 * Selector that walks nodes from the given node with the chosen tree iterator and matches when any
 * Selectable found carries the required flags, in one of two modes.
 */
using Godot;
using System;

namespace Welnevio
{
    [Tool][GlobalClass]
    [Icon("res://addons/welnevio_action_library/Icons/Selector.svg")]
    public partial class FlagSelector:Selector
    {
        public enum FlagMode
        {
            Needs_One_Flag,
            Needs_All_Flags
        }
        [Export]
        public SelectorFlag[] flag;

        [Export]
        public FlagMode mode;

        [Export]
        public TreeIteratorType iteratorType = TreeIteratorType.DirectChildren;
        
        /// <summary>
        /// Counts how many entries of flag appear in s.flags; for example, flag [A,B] against [B]
        /// gives 1, which passes Needs_One_Flag but not Needs_All_Flags.
        /// </summary>
        private bool SelectsSelectable( Selectable s )
        {   
            int selected = 0;
            for( int i = 0; i < flag.Length; i++ )
            {
                if( Array.IndexOf( s.flags, flag[ i ] ) != -1 )
                {
                    selected++;
                }
            }
            
            // An empty flag array gives 0 == 0, so it matches in either mode.
            if( selected == flag.Length ||
                ( mode == FlagMode.Needs_One_Flag && selected > 0 )
            )
            {
                return true;
            }
            return false;
        }

        public override bool Selects( Node node )
        {
            var i = TreeIterator<Node>.GetIterator( iteratorType, node, NodesWalker.Get() );

            while( i.HasNext() )
            {
                i.MoveToNext();
                // Nodes that are not Selectable are skipped, and the first match ends the walk.
                Selectable selectable = i.Current() as Selectable;
                
                if( selectable != null && SelectsSelectable( selectable ) )
                {
                    return true;
                }
            }
            return false;
        }
    }
}
