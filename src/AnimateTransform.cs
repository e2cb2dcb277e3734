/*
 * Plays a set of transform curves on a target node each time the action triggers. A trigger
 * captures each curve's current target value and a randomization, dispatches a start and registers
 * the curves with AnimationManager. A timeline span then applies every curve that is still
 * animating at the elapsed time on each update, and on its end releases the curves and dispatches
 * the end.
 */
using Godot;
using System.Collections.Generic;


namespace Welnevio;

[Tool]
[GlobalClass]
public partial class AnimateTransform:SequenceAction, Animator
{
  [Export]
  public TransformAnimations? animations = null;

  [Export]
  public Node3D? target = null;

  [Export]
  public bool interruptCurrent = true;

	public void OnAnimatorStart()
	{}

	public void OnAnimatorEnd()
	{}

	public void OnAnimatorCancel()
	{}

	List<Vector3>? _frameValues = null;
	List<Vector3>? _randomizations = null;

	bool _running = false;

	protected override void _OnTrigger()
	{
		// With interruptCurrent off, a trigger during a run is dropped, and the run keeps its
		// captured values.
		if( !interruptCurrent && _running )
		{
			return;
		}

		// Entries follow curve order, and the span callback reads them by the same index.
		_frameValues = new List<Vector3>();
		_randomizations = new List<Vector3>();

		foreach( var curve in animations!.curves )
		{
			_frameValues.Add( TransformTargets.Get( target!, curve.transformTarget ) );
			_randomizations.Add( curve.Randomize() );
		}

		var timeline = TimeLineManager.Ensure( animations!.timeline );
		var duration = animations!.GetMaxDuration( _randomizations );
		var start = timeline.position;

		// A retrigger cancels the running run, which then stops writing.
		if( _running )
		{
			DispatchCancelled( GetLastSequenceActionID() );
		}

		var actionID = DispatchStart();
		_running = true;

		foreach( var curve in animations!.curves )
		{
			AnimationManager.StartAnimation( curve, target!, curve.animationMember );
		}

		TimeLineManager.ScheduleSpanIn
		(
			timeline, 
			0, 
			duration, 
			(span, type)=>
			{				
				// A cancelled run (-1) or one a later trigger interrupted does nothing on later updates.
				if( actionID != GetLastSequenceActionID() )
				{
					return;
				}

				if( !IsInstanceValid( target! ) )
				{
					DispatchCancelled( actionID );
					actionID = -1;
					_running = false;
					return;
				}

				var animatedDuration = timeline.position - start; 

				var index = 0;
				foreach( var curve in animations!.curves )
				{
					if ( AnimationManager.IsAnimating( curve, target!, curve.animationMember ) )
					{
						curve.Apply( animatedDuration, target!, _randomizations[ index ], _frameValues[ index ] );
					}

					// The index advances even for skipped curves, so it stays aligned with the
					// captured lists.
					index++;
				}

				if( type == TimeLineSpanUpdateType.End )
				{
					foreach( var curve in animations!.curves )
					{
						AnimationManager.EndAnimation( curve, target!, curve.animationMember );
					}
					DispatchEnd( actionID );
					_running = false;
				}
			},
			this
		);	
	}

}
