/*
 * Animates the material in one slot of a target node from its current values toward toMaterial
 * over a timeline span. Each trigger resolves a working material, snapshots the start value of
 * every differing color and float property, and registers those properties with AnimationManager.
 * It then schedules a span whose callback writes interpolated values on each update; on End it
 * releases the properties and dispatches the sequence end. The editor buttons install toMaterial
 * in the slot or log its delta from the slot's material.
 */
using System;
using Godot;
using Welnevio;

namespace Welnevio;

[Tool,GlobalClass, Icon("res://addons/welnevio_action_library/Icons/Tween.svg")]
public partial class TweenMaterial:SequenceAction, Animator
{
  [Export] public Material toMaterial;
  [Export] public TweenType tweenType = new TweenTimeCurve();
  
  [Export] public TimeLine timeLine;

  [ExportGroup("Target")]

  [Export] public Node3D target;
  [Export] public MaterialSlot slot;
  [Export] public int index;

  /// <summary>
  /// Material the tween writes into; outside the per-trigger duplicate mode it is kept across
  /// triggers once set.
  /// </summary>
  Godot.Material _assignedMaterial = null;

  public enum MaterialAssignmentMode
  {
    No_Assignment,
    Assignment_Once,
    Unique_Once,
    Temporary_Duplicate_For_Each_Tween
  }

  MaterialAssignmentMode assignmentMode = MaterialAssignmentMode.Temporary_Duplicate_For_Each_Tween;

  public void OnAnimatorStart(){}

  public void OnAnimatorEnd(){}

  public void OnAnimatorCancel(){}

  [ExportToolButton("Assign To-Material")]
  public Callable AssignToMaterialButton
  => Callable.From( ()=>
      {
        MaterialSurfaceContainer.SetMaterialInSlot(target, index, slot, toMaterial);
      });

  [ExportToolButton("Log Material Delta")]
  public Callable GetMaterialDeltaButton
  => Callable.From
      ( 
        ()=> 
        {
          var fromMaterial = MaterialSurfaceContainer.GetMaterialInSlot<Material>(target, index, slot);
          Nodes.LogInfo(this, "Delta", MaterialDelta.Create(fromMaterial,toMaterial));
        }
      );

  protected override void _OnTrigger()
  {

    // Requires a target, plus either toMaterial or a material already assigned by an earlier
    // trigger.
    if(toMaterial == null && _assignedMaterial == null || target == null)
    {
      return;
    }
    var from = MaterialSurfaceContainer.From(target, index);
    // An empty slot starts from toMaterial itself.
    var fromMat = from.GetMaterialInSlot<Material>(slot) ?? toMaterial;
    // Installed before the delta is taken, so in the temporary mode the slot holds a duplicate
    // while fromMat stays untouched as the source of start values.
    SetAssignedMaterial(fromMat);

    var tl = TimeLineManager.Ensure(timeLine);
    var start = tl.position;

    var materialDelta = MaterialDelta.Create(fromMat,toMaterial);
    // Kept in locals so each span callback reads the arrays of its own trigger on every update.
    var colors = materialDelta.colorProperties.ToArray();
    var floats = materialDelta.floatProperties.ToArray();
    var tweenMaterial = _assignedMaterial;
    // Parallel to colors and floats: with two color properties, fromColors[1] holds the start
    // value of the second one, read from fromMat.
    var fromColors = new Godot.Color[ colors.Length];
    var fromFloats = new float[ floats.Length];
    var i = 0;
    
    foreach(var c in colors)
    {
      // The span writes only the properties for which IsAnimating still reports true for this
      // action.
      AnimationManager.StartAnimation(this,_assignedMaterial,c.propertyName);
      fromColors[i] = c.propertyName.Get( fromMat);
      i++;
    }

    i = 0;
    foreach(var f in floats)
    {
      AnimationManager.StartAnimation(this,_assignedMaterial,f.propertyName);
      fromFloats[i] = f.propertyName.Get( fromMat);
      i++;
    }

    var sequenceID = DispatchStart();

    var currentTweenType = tweenType ?? TweenTimeCurve.defaultCurve;

    TimeLineManager.ScheduleSpanIn(tl, 
      0, 
      currentTweenType.GetTweenDuration(), 
      (TimeLineSpan span, TimeLineSpanUpdateType type) =>
     {
        
        var phase = tl.position;
        var startPhase = start;
        var i = 0;
      
        // Eases the span's phase through the tween type so both loops lerp with the same factor.
        var targetPhase = currentTweenType.GetTweenPhaseForPhase(span.phase);

        foreach(var c in colors)
        {
          if(AnimationManager.IsAnimating(this, tweenMaterial, c.propertyName))
          {
            c.ApplyLerped( tweenMaterial, fromColors[i], targetPhase  );
          }
          i++;
        }

        i = 0;
        foreach(var f in floats)
        {
          if(AnimationManager.IsAnimating(this, tweenMaterial, f.propertyName))
          {
            f.ApplyLerped( tweenMaterial, fromFloats[i], targetPhase );
          }
          i++;
        }

        if(type == TimeLineSpanUpdateType.End)
        {
          foreach(var c in colors)
          {
            AnimationManager.EndAnimation(this, tweenMaterial, c.propertyName);
          }

          foreach(var f in floats)
          {
            AnimationManager.EndAnimation(this, tweenMaterial, f.propertyName);
          }

          // Restores toMaterial only if no later trigger has replaced _assignedMaterial; otherwise
          // the newer duplicate stays in the slot.
          if(MaterialAssignmentMode.Temporary_Duplicate_For_Each_Tween == assignmentMode && _assignedMaterial == tweenMaterial)
          {
            _assignedMaterial = null;
            MaterialSurfaceContainer.From(target, index).SetMaterialInSlot(slot, toMaterial);
          }

          DispatchEnd(sequenceID);
        }
     }, 
     this  );    
  }

  /// <summary>
  /// Temporary mode duplicates the given start material on every call and installs it. The other
  /// modes choose once and keep that choice while _assignedMaterial is set: No_Assignment uses
  /// toMaterial without touching the slot, Assignment_Once installs toMaterial itself so tweening
  /// writes into that resource, and Unique_Once installs a duplicate of toMaterial.
  /// </summary>
  void SetAssignedMaterial(Material material)
  {
    if(MaterialAssignmentMode.Temporary_Duplicate_For_Each_Tween == assignmentMode )
    {
      _assignedMaterial = material.Duplicate(false) as Material;
      MaterialSurfaceContainer.From(target, index).SetMaterialInSlot(slot, _assignedMaterial);
      return;
    }

    if(_assignedMaterial != null)
    {
      return;
    }

    if(assignmentMode == MaterialAssignmentMode.No_Assignment)
    {
      _assignedMaterial = toMaterial;
      return;
    }

    _assignedMaterial = toMaterial;

    if(MaterialAssignmentMode.Unique_Once == assignmentMode)
    {
      _assignedMaterial = toMaterial.Duplicate(false) as Material;
    }

    MaterialSurfaceContainer.From(target, index).SetMaterialInSlot(slot, _assignedMaterial);
  }
}
