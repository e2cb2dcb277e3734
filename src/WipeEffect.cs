/*
 * Base wipe-transition resource that lazily builds compositor effects through the subclass's
 * _CreateEffects, attaches them to a Godot Compositor, detaches them again and provides one float
 * animation per effect. GetEffects must fill the list before AddToCompositor runs, and
 * RemoveFromCompositor empties it so the next GetEffects builds fresh effects.
 */
namespace Welnevio;

using Godot;
using System;
using System.Collections.Generic;


[Tool]
[GlobalClass]
public abstract partial class WipeEffect:Resource
{
    protected List<WipeCompositorEffect> _activeEffects = new List<WipeCompositorEffect>();

    public List<WipeCompositorEffect> activeEffects
    {
        get { return _activeEffects; }
    }

    protected abstract List<WipeCompositorEffect> _CreateEffects();

    protected virtual void _ClearEffects()
    {
        _activeEffects = new List<WipeCompositorEffect>();
    }

    /// <summary>
    /// Builds a 0-to-1 ramp for IN and a 1-to-0 ramp otherwise, then adds that same instance once
    /// per active effect, so three effects yield three references to one animation.
    /// </summary>
    public virtual List<KeyFrameAnimation<float>> GetWipeAnimations( Wipe.Direction direction )
    {
        var result = new List<KeyFrameAnimation<float>>();

        var baseAnimation = new KeyFrameAnimation<float>();

        if( direction == Wipe.Direction.IN )
        {
            baseAnimation.Add( 0.0f, 0.0f );
            baseAnimation.Add( 1.0f, 1.0f );
        }
        else
        {
            baseAnimation.Add( 0.0f, 1.0f );
            baseAnimation.Add( 1.0f, 0.0f );
        }

        for( int i = 0; i < _activeEffects.Count; i++ )
        {
            result.Add( baseAnimation );
        }

        return result;
    }


    public virtual List<WipeCompositorEffect> GetEffects( Compositor compositor )
    {
        if( _activeEffects != null && _activeEffects.Count > 0 && compositor != null )
        {
            // The first effect being present stands for the whole list being attached, so the
            // existing list is reused rather than rebuilt.
            if( compositor.CompositorEffects.Contains( _activeEffects[ 0 ] ) )
            {
                return _activeEffects;
            }
        }

        _activeEffects = _CreateEffects();

        return _activeEffects;
    }

    public void AddToCompositor( Compositor compositor )
    {
        var newEffects = compositor.CompositorEffects;

        // Uses the same first-element test as GetEffects, which keeps repeated calls from adding
        // the effects twice.
        if( newEffects.Contains( _activeEffects[ 0 ] ) )
        {
            return;
        }

        newEffects.AddRange( _activeEffects );

        compositor.CompositorEffects = newEffects;
    }

    public void RemoveFromCompositor( Compositor compositor )
    {
        var newEffects = compositor.CompositorEffects;

        for( int i = 0; i < _activeEffects.Count; i++ )
        {
            newEffects.Remove( _activeEffects[ i ] );
        }

        _ClearEffects();

        compositor.CompositorEffects = newEffects;
    }
}
