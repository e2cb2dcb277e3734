/*
 * Node holding the flags that FlagSelector looks for while walking a tree.
 */
using Godot;

namespace Welnevio
{
    [Tool][GlobalClass]
    [Icon("res://addons/welnevio_action_library/Icons/Selector.svg")]
    public partial class Selectable:Node
    {
        [Export]
        public SelectorFlag[] flags;
    }
}
