/*
 * Fades an AudioStreamPlayer3D's volume toward endVolumeDB over a timeline span, interpolating
 * either in decibels or in linear amplitude. A trigger captures the start volume, signals sequence
 * start, may start playback and registers the volume with AnimationManager. Each span update lerps
 * by the tween curve's phase and writes decibels back, but skips whenever AnimationManager no
 * longer reports this action animating. At span end it signals sequence end, ends the animation
 * and may stop playback.
 */
using System;


using Godot;

namespace Welnevio;


[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/Tween.svg")]
public partial class TweenAudio:SequenceAction,Animator
{
	[Export] public AudioStreamPlayer3D target;
	[Export( PropertyHint.Range, "-80,80" )] public float endVolumeDB;
	[Export] public bool tweenInLinearAmplitude = true;

	[Export] public bool changePlayState = true;
	[Export] public float changingPlayStateTresholdDB = -80f;

	[Export] public TweenType tweenType = new TweenTimeCurve();

	[Export] public bool cacheEndVolumeOnStart = true;

	[Export] public TimeLine timeLine;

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
	/// Converts decibels into the space the tween lerps in; for example, -6 dB gives about 0.5
	/// amplitude.
	/// </summary>
	public float GetVolume( float volume )
	{
		return tweenInLinearAmplitude ? MathAudio.DecibelsToAmplitude( volume ) : volume;
	}

	public float SetVolume( float volume )
	{
		return tweenInLinearAmplitude ? MathAudio.AmplitudeToDecibels( volume ) : volume;
	}

	
	protected override void _OnTrigger()
	{
		if ( target == null )
		{
			return;
		}

		var tl = TimeLineManager.Ensure( timeLine );
		var start = tl.position;

		var fromVolume = GetVolume( target.VolumeDb );
		var toVolume = GetVolume( endVolumeDB );
		var sequenceID = DispatchStart();

		var tt = tweenType != null ? tweenType : TweenTimeCurve.defaultCurve;

		// Plays only when the target level, converted back to decibels, exceeds the threshold.
		if ( changePlayState && SetVolume( toVolume ) > changingPlayStateTresholdDB )
		{
			target.Playing = true;		
			target.Play();
		}

		AnimationManager.StartAnimation( this, target, AnimationMember.VolumeDB );

		TimeLineManager.ScheduleSpanIn( tl, 0, tt.GetTweenDuration(), ( TimeLineSpan span, TimeLineSpanUpdateType type ) =>
		{
			var animating = AnimationManager.IsAnimating( this, target, [ AnimationMember.VolumeDB ] );

			if ( ! animating )
			{
				return;
			}

			var now = tl.position;
			var t = tt.GetTweenPhaseForPhase(  span.phase );

			if ( ! cacheEndVolumeOnStart )
			{
				// Re-reads endVolumeDB on each update, so edits made mid-fade retarget the tween.
				toVolume = GetVolume( endVolumeDB );
			}
			

			var volume = Mathf.Lerp( fromVolume,  toVolume, t );

			target.VolumeDb = SetVolume( volume );

			if ( type == TimeLineSpanUpdateType.End )
			{
				( this as SequenceAction ).DispatchEnd( sequenceID );
				AnimationManager.EndAnimation( this, target, AnimationMember.VolumeDB );

				if ( changePlayState && SetVolume( toVolume ) < changingPlayStateTresholdDB )
				{
					target.Playing = false;
					target.Stop();
				}
				
			}
		} ); 
		 
	}
 
}
