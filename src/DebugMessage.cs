/*
 * An editor resource holding one debug entry: its level, multi-line text, the concerned node's
 * path and an optional resource. Show Node returns at once when no path is set.
 */
using Godot;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    public partial class DebugMessage : Resource
    {
        [Export]
        public MessageType type;

        [Export( PropertyHint.MultilineText )]
        public string content;

        [Export]
        public NodePath node;

        [Export]
        public Resource resource;

        [ExportToolButton("Show Node")]
        public Callable ShowNodeButton => Callable.From( ()=>
        {
            if ( node == null )
            {
                return;
            }
        });
    }
}
