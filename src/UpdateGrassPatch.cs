/*
 * An action that, when triggered, calls CreatePatch on the assigned grass patch, skipping when no
 * patch is set or isCreating is true.
 */
using Godot;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    public partial class UpdateGrassPatch:Action
    {
        [Export] public GrassPatch grassPatch;

        protected override void _OnTrigger()
        {
            if( grassPatch == null || grassPatch.isCreating )
            {
                return;
            }

            grassPatch.CreatePatch("Grass Patch");
        }
    }
}
