using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// A running blend of one style property toward its current value. The start of the blend is the
/// weighted mix of lastValues, so a transition that starts while another one runs continues from
/// what was shown instead of jumping.
/// </summary>
public class ActiveStyleTransition<T, P>
{
    public T value;
    public P propertyType;
    public TimeLine timeLine;
    public bool transitioning;

    public List<T> lastValues = new List<T>();
    public List<float> lastWeights = new List<float>();

    float _startTime;
    float _duration;
    Curve _curve;

    public void StartTransition( Control control, T value, TransitionSettings settings )
    {
        if ( transitioning )
        {
            // What is shown now: the old mix faded by the current weight, plus the old target.
            var weight = ComputeTransitionWeight( GetUnclampedTransitionPhase() );

            for ( int i = 0; i < lastWeights.Count; i++ )
            {
                lastWeights[ i ] *= ( 1f - weight );
            }

            lastValues.Add( this.value );
            lastWeights.Add( weight );

            // Values that no longer show are dropped, so repeated restarts keep the lists short.
            for ( int i = lastWeights.Count - 1; i >= 0; i-- )
            {
                if ( lastWeights[ i ] <= 0f )
                {
                    lastWeights.RemoveAt( i );
                    lastValues.RemoveAt( i );
                }
            }
        }
        else
        {
            lastValues.Clear();
            lastWeights.Clear();

            lastValues.Add( this.value );
            lastWeights.Add( 1f );
        }

        this.value = value;

        timeLine = UI.GetTimeLine( control, settings?.timeLine );
        _duration = settings == null ? 0f : settings.duration;
        _curve = settings?.curve;
        _startTime = GetTime();

        transitioning = true;
    }

    /// <summary>
    /// Seconds since the start divided by the duration; 1 or more when the blend is done, and 1
    /// at once without a duration.
    /// </summary>
    public float GetUnclampedTransitionPhase()
    {
        if ( _duration <= 0f )
        {
            return 1f;
        }

        return ( GetTime() - _startTime ) / _duration;
    }

    /// <summary>
    /// The weight of the new value for a phase: the settings' curve over the clamped phase, or the
    /// phase itself without a curve.
    /// </summary>
    public float ComputeTransitionWeight( float phase )
    {
        var clampedPhase = Mathf.Clamp( phase, 0f, 1f );

        return _curve == null ? clampedPhase : _curve.Sample( clampedPhase );
    }

    public void EndTransition()
    {
        transitioning = false;

        lastValues.Clear();
        lastWeights.Clear();
    }

    float GetTime()
    {
        return timeLine != null ? timeLine.position : TimeLine.osTime;
    }
}
