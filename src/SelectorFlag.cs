/*
 * Resource used as a flag value; its text form is its hierarchy name joined with " ▸ ".
 */
using Godot;

namespace Welnevio
{
    [Tool][GlobalClass]
    [Icon("res://addons/welnevio_action_library/Icons/Selector.svg")]
    public partial class SelectorFlag : Resource
    {
        public override string ToString()
        {
            return HierarchyName.Of( this, " ▸ " );
        }
    }
}
