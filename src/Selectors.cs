/*
 * Helper that returns the first direct child of type T accepted by a selector, or null.
 */
using Godot;

namespace Welnevio
{
    public class Selectors
    {
        public static T GetFromDirectChildren<T>( Node parent, Selector s ) where T:Node
        {
            T selected = null;
            
            Nodes.ForEachDirectChild<T>( parent,
                delegate( T t )
                    { 
                        if( selected != null )
                        {
                            return;
                        }

                        // Unlike Selector.IsSelecting, a null selector matches nothing here, so
                        // the result stays null.
                        if( s!= null && s.Selects( t ) )
                        {
                            selected = t;
                        }
                    }
            );

            return selected; 
        }
    }
}
