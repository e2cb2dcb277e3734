/*
 * Each trigger reads the caster's first collider and finds a Pointable among its direct children.
 * Only when that differs from the current one does it end pointer state and highlight on the old
 * Pointable and start them on the new one. It then dispatches onPointerChange with the new value,
 * which may be null.
 */
using Godot;
using Welnevio;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/Pointer.svg")]
public partial class Pointer:Action
{
    [Export]
    public Caster caster;

    [Export]
    public HighlightEffect defaultHighlighter;

    [ExportGroup( "Read Only")]
    [Export]
    public Pointable pointable;

    [Export]
    public bool printPointables = false;

    public readonly EventSlot<Pointable> onPointerChange = new EventSlot<Pointable>();

    protected override void _OnTrigger()
    {
        if ( caster == null )
            return;

        // Only collider 0 is considered; with no hits the pointable becomes null, which still
        // releases the previous one.
        Node collider = caster.NumColliders() > 0
            ? caster.GetCollider( 0 )
            : null;

        Pointable newPointable = collider == null ? null : Nodes.Find<Pointable>( collider, NodePathLocatorType.DirectChildren );

        if ( newPointable == pointable )
            return;

        if ( pointable != null )
        {
            pointable.UpdatePointerState( this, false );
            Highlight( HighlightActionType.End, pointable );
        }

        pointable = newPointable;

        if ( pointable != null )
        {
            pointable.UpdatePointerState( this, true );
            Highlight( HighlightActionType.Start, pointable );
        }

        onPointerChange.DispatchEvent( newPointable );

        if ( printPointables )
        {
            Nodes.LogInfo( this, pointable );
        }
    }

    private void Highlight( HighlightActionType type, Pointable p )
    {
        // The Pointable's own effect takes priority over defaultHighlighter; nothing happens
        // without targets or an effect.
        if ( p.highlightTargets == null || p.highlightTargets.Length == 0 )
            return;

        /// no highlight effect or default effect 
        if ( p.highlightEffect == null && defaultHighlighter == null )
            return;

        ( p.highlightEffect ?? defaultHighlighter ).Highlight( type, p.highlightTargets );
    }
}
