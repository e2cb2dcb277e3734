/*
 * Shakes one or more 3D nodes by playing randomized transform offsets over their starting
 * transforms, driven by a timeline span. On trigger it cancels any running shake, precomputes a
 * keyframe list of random offsets at randomized intervals over a randomized duration, and records
 * each target's base transform. The span callback applies the current keyframe's offset on top of
 * that base at each update, and at the end it restores the base and dispatches the end of the
 * action. _actionID, _currentSpanAnimationID and _targetValues are shared between the trigger, the
 * callback and CancelAction.
 */
#pragma warning disable CS0108

using System.Collections.Generic;
using Godot;
using Welnevio;

namespace Welnevio;

[Tool][GlobalClass][Icon("res://addons/welnevio_action_library/Icons/Shake.svg")]
public partial class Shake:SequenceAction, Animator
{
  [Export] public ShakeEffect shakeEffect;

  [Export] public Node3D[] targets = new Node3D[0];
  
  /// <summary>
  /// Base transforms, one per target in the same index order as targets; the offsets are added to
  /// these, and they are written back when the shake ends.
  /// </summary>
  List<TransformData> _targetValues;

  /// <summary>
  /// Both IDs are -1 while no shake is running.
  /// </summary>
  int _actionID = -1;
  int _currentSpanAnimationID = -1;

  public void OnAnimatorStart()
  {

  }

  public void OnAnimatorEnd()
  {

  }

  public void OnAnimatorCancel()
  {

  }

  /// <summary>
  /// Reports a missing effect and each null slot in targets by its index.
  /// </summary>
  public override string[] _GetConfigurationWarnings()
  {
    var warnings = new List<string>();

    if (shakeEffect == null)
    {
      warnings.Add( HierarchyName.Of( this )+ ":No shake effect assigned");
    }
    for (int i=0;i<targets.Length;i++)
    {
      if (targets[i] == null)
      {
        warnings.Add( HierarchyName.Of( this )+ ":A null target is assigned in the targets array at index "+i);
      }
    }

    return warnings.ToArray();
    
  }

  protected override void _OnTrigger()
  {
    // A new trigger first cancels the running shake, which also invalidates its span.
    if (_actionID != -1)
    {
      CancelAction(_actionID);
    }

    var startSequenceID = DispatchStart();
    
    _actionID = startSequenceID;

    var random = LCG.Randomized();

    int seed = random.GetSeed(); // @unused

    // The same randomization vector drives both the duration and the amplitude sampling, so both
    // follow one randomized curve.
    var curveMod = shakeEffect.shakeAmountCurve.Randomize(random);

    var timeline = TimeLineManager.Ensure( shakeEffect.timeline );

    var duration = shakeEffect.shakeAmountCurve.GetRandomizedEndTime(curveMod);

    var start = timeline.position;

    var keyFrames = new List<KeyFrame<TransformData>>();

    float f = 0;

    // Each step is 1/rate seconds at the current time; for example, a rate of 60 and a duration of
    // 0.5 gives about 30 keyframes.
    while (f < duration)
    {
      var kf = new KeyFrame<TransformData>();

      kf.data = shakeEffect.GetShakeData(f, curveMod, random);
      kf.time = f;
      keyFrames.Add( kf );

      f += 1f / shakeEffect.GetShakeChangeFPSRandomized( f, random );

    }

    var kfAnimation = new KeyFrameAnimation<TransformData>();
    kfAnimation.keyFrames = keyFrames;
    // The keyframes were added in increasing time order.
    kfAnimation.FlagSorted();

    KeyFrame<TransformData> lastKeyFrame = null;

    AnimationManager.StartAnimation( this, targets, AnimationMember.Transform);

    // Base values are kept from the earlier run when a shake was cancelled mid-way, so the shaken
    // pose is not captured as the new base.
    if (_targetValues == null || _targetValues.Count == 0)
    { 
      _targetValues = Lists.Map( targets, (t) => TransformData.From( t, shakeEffect.globalPosition, shakeEffect.globalRotation) ); 
    }
    
    _currentSpanAnimationID = TimeLineManager.ScheduleSpanIn( timeline, 0, duration, (span, type) => 
    {
      
      // Spans left over from an earlier trigger carry an old id and do nothing.
      if (span.id != _currentSpanAnimationID)
      {
        return;
      }

      // Stops updating once the animation was ended, for example by CancelAction.
      if (!AnimationManager.IsAnimating(this, targets, AnimationMember.Transform)  )
      {
        return;
      }

      if (TimeLineSpanUpdateType.End == type)
      {
        
        AnimationManager.EndAnimation( this, targets, AnimationMember.Transform);

        // Puts the targets back to their base transforms, then empties the list so the next
        // trigger captures fresh ones.
        for (int i = 0;i < targets.Length;i++)
        {
          _targetValues[i].Set( targets[i], shakeEffect.globalPosition, shakeEffect.globalRotation );
        }

        _targetValues.Clear();

        _actionID = -1;
        _currentSpanAnimationID = -1;

        DispatchEnd( startSequenceID ); 

        return;
      }
      
      var timeSinceStart = timeline.position - start;

      var keyFrame = kfAnimation.GetKeyFrameAt(timeSinceStart);

      var isSame = keyFrame == lastKeyFrame;

      // Without smoothing, the targets are written only when the keyframe changes.
      if (isSame && !shakeEffect.smooth) { return; }

      var data = keyFrame.data;

      var delta = timeline.delta;

      for (int i=0; i<targets.Length;i++)
      {
        var clonedData = data.Clone();

        var current = _targetValues[ i ];

        // Relative scale multiplies the offset by the base scale; an offset of 0.1 on a base of 2
        // becomes 0.2.
        if (shakeEffect.scaleShakeIsRelative)
        {
          clonedData.scale *= _targetValues[ i ].scale;
        }

        // Rotation offsets are authored in degrees.
        clonedData.rotation *= Mathf.Pi / 180f;

        var eulerBasedClonedData = clonedData.Clone();
        // The offset is added to the base rather than the current pose, so offsets never
        // accumulate.
        eulerBasedClonedData.Add( current );

        if (shakeEffect.smooth)
        {
          var smoothingStrengthInv =  Mathf.Clamp( shakeEffect.smoothingStrength, 0, 1);
          // An inverted cube of the clamped strength: 0 gives 250, 0.5 gives 31.25, and 1 gives 0.
          smoothingStrengthInv = Mathf.Pow( (1 - smoothingStrengthInv), 3 );

          var smoothingStrengthGoinftoInfinity = smoothingStrengthInv * 250;

          // Smoothing eases from the target's actual current transform toward the shaken pose.
          var t = TransformData.From( targets[i], shakeEffect.globalPosition, shakeEffect.globalRotation );

          eulerBasedClonedData.position = Smoother.SmoothTimeVariant( t.position, eulerBasedClonedData.position, delta, smoothingStrengthGoinftoInfinity );
          eulerBasedClonedData.rotation = Smoother.SmoothTimeVariant( t.rotation, eulerBasedClonedData.rotation, delta, smoothingStrengthGoinftoInfinity );
          eulerBasedClonedData.scale = Smoother.SmoothTimeVariant( t.scale, eulerBasedClonedData.scale, delta, smoothingStrengthGoinftoInfinity );
        }

        eulerBasedClonedData.Set( targets[i], shakeEffect.globalPosition, shakeEffect.globalRotation );
      }

      lastKeyFrame = keyFrame;      

    }, this).id;
  }

  /// <summary>
  /// Only the matching action is cancelled; the targets stay where they are and are not restored to
  /// their base.
  /// </summary>
  public override void CancelAction( int actionID )
  {
    if (_actionID != actionID)
    {
      return;
    }

    AnimationManager.EndAnimation( this, targets, AnimationMember.Transform);
    _actionID = -1;
    // Resetting this makes any later callback from the old span return early.
    _currentSpanAnimationID = -1;
    
  }
}
