/*
 * Tweens a GPU particle node's settings from their values at trigger time toward
 * tweenParticlesData over a timeline span.
 */
using System;
using System.Collections.Generic;
using Godot;
using Godot.Collections;
using Welnevio;

namespace Welnevio;

[Tool,GlobalClass, Icon("res://addons/welnevio_action_library/Icons/Tween.svg")]
public partial class TweenParticles:SequenceAction
{
  [Export] public GpuParticles3D particles3D;
  [Export] public TweenParticlesData tweenParticlesData;
  [Export] public TweenType tweenType = new TweenTimeCurve();
  [Export] public TimeLine timeLine;

  protected override void _OnTrigger()
  {
    if(particles3D == null)
    {
      return;
    }

    var tl = TimeLineManager.Ensure(timeLine);
    var start = tl.position;
    // Snapshot taken at trigger time; every update interpolates from it rather than from the
    // node's changing values.
    var fromData = new TweenParticlesData();
    fromData.CopyFrom(particles3D);

    // Output buffer that each update lerps into before it is copied onto the node.
    var lerpData = tweenParticlesData.Clone(true);

    var sequenceID = DispatchStart();

    var currentTweenType = tweenType ?? TweenTimeCurve.defaultCurve;

    TimeLineManager.ScheduleSpanIn(tl, 
      0, 
      currentTweenType.GetTweenDuration(), 
      (TimeLineSpan span, TimeLineSpanUpdateType type) =>
     {
      
      // If the node was freed mid-tween, the sequence end is dispatched so listeners are not left
      // waiting, and the update is skipped.
      if(! GodotObject.IsInstanceValid(particles3D) )
      {
        DispatchEnd(sequenceID);
        return;
      }
        
      var phase = tl.position;
      var startPhase = start;

      var targetPhase = currentTweenType.GetTweenPhaseForPhase(span.phase);

      TweenParticlesData.LerpTo(fromData,tweenParticlesData, targetPhase, lerpData);
      lerpData.CopyTo(particles3D);

      if(type == TimeLineSpanUpdateType.End)
      {
        DispatchEnd(sequenceID);
      }

     }, 
     this 

     );

  }  

}
