using Godot;

namespace Welnevio;

public static class UIHolder
{
    /// <summary>
    /// The UI a control belongs to: the control itself when it is a UI, the UI a holder control
    /// knows, else the nearest UI among its parents. Null when there is none.
    /// </summary>
    public static UI GetUI( Control control )
    {
        if ( control == null )
        {
            return null;
        }

        if ( control is UI ui )
        {
            return ui;
        }

        if ( control is UIHolderControl holder )
        {
            return holder.GetUI( false );
        }

        return Nodes.FindParentThatIs<UI>( control );
    }
}
