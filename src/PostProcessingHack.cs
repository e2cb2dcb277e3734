/*
 * When triggered, duplicates each compositor effect of the exported environment's compositor and
 * assigns the new array back, so the compositor holds new effect instances in the original order.
 */
using Godot;

[GlobalClass][Tool]
public partial class PostProcessingHack:Welnevio.Action
{
    [Export]
    public WorldEnvironment environment;

    protected override void _OnTrigger()
    {
        ApplyHack();
    }

    void ApplyHack()
    {
        
        var duplicates = new Godot.Collections.Array<Godot.CompositorEffect>();
        var effects =  environment.Compositor.CompositorEffects;

        for( var i = 0; i < effects.Count; i += 1 )
        {
            var effect = effects[ i ];

            if(effect == null)
            {
                // Null entries stay null, so each copy keeps its source's index.
                duplicates.Add(null);
                continue;
            }
            duplicates.Add( (Godot.CompositorEffect) effect.Duplicate() );
        }

        environment.Compositor.CompositorEffects = duplicates;
    }
    
}
