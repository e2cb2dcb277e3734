/*
 * Sequence action that tweens a target timeline's runner speed from its current value to
 * timeLineSpeed, using a span scheduled on a tween timeline, between DispatchStart and
 * DispatchEnd.
 */
using Godot;
using Welnevio;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class TweenTimeLineSpeed:SequenceAction
{

    [Export]public TimeLine targetTimeLine;
    [Export]public float timeLineSpeed;
    [Export]public TweenType tweenType = new TweenTimeCurve();
    [Export]public bool cacheSpeedOnStart = true;
    [Export]public TimeLine tweenTimeLine;

    protected override void _OnTrigger()
    {
        if( targetTimeLine == null )
        {
            return;
        }
        
        // Without a tween timeline set, the span runs on the manager's realtime timeline.
        var tl = tweenTimeLine == null ? TimeLineManager.Get().realtimeTimeline : tweenTimeLine;
        
        // The start speed is read once at trigger time, and every update lerps from it.
        var fromSpeed = targetTimeLine.runner.speed;
        var toSpeed = timeLineSpeed;
        var sequenceID = DispatchStart();

        var tweenType = this.tweenType != null ? this.tweenType : TweenTimeCurve.defaultCurve;
        
        TimeLineManager.ScheduleSpanIn
        (
            tl, 
            0,
            tweenType.GetTweenDuration(), 
            (span, type) => 
            {
                var p = tweenType.GetTweenPhaseForPhase( span.phase );
                
                // With caching off, the goal speed is reread on each update, so editing
                // timeLineSpeed mid-tween takes effect at once.
                if( !cacheSpeedOnStart )
                {
                    toSpeed = timeLineSpeed;
                }
                var v = Mathf.Lerp( fromSpeed, toSpeed, p );
                targetTimeLine.runner.speed = v;

                // The end is dispatched only on the span's final update, closing the sequence
                // opened by DispatchStart.
                if( type == TimeLineSpanUpdateType.End )
                {
                    DispatchEnd( sequenceID );
                }
            }
        );
    }
}
