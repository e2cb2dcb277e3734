/*
 * Base resource for node tests; the default Selects accepts every node.
 */
using Godot;

namespace Welnevio
{
    [Tool][GlobalClass]
    [Icon("res://addons/welnevio_action_library/Icons/Selector.svg")]
    public abstract partial class Selector:Resource
    {
        public virtual bool Selects( Node node )
        {
            return true;
        }

        public static bool IsSelecting( Selector selector, Node node )
        {
            // A missing selector is treated as matching every node.
            if( selector == null )
            {
                return true;
            }

            return selector.Selects( node );
        }
    }
}
