/*
 * Tweens a float member of the exported target, found by a slash-separated path, from its current
 * value to endValue over duration. The flow is the same as the color tween. A trigger cancels the
 * previous run, captures the start value and claims the member in AnimationManager. It then
 * schedules a span whose updates write an interpolated float. The final update releases the
 * member, dispatches the end event and clears both ids.
 */
using Godot;
using Godot.Collections;
using System;

namespace Welnevio
{
	[GlobalClass]
	[Icon( "res://addons/welnevio_action_library/Icons/Tween.svg")]
	[Tool]
	public partial class TweenFloat:SequenceAction, Animator
	{
		[Export]
		public GodotObject target;
		[Export]
		public string targetMemberPath;
		[Export]
		public float endValue;
		[Export]
		public Duration duration;
		[Export]
		public Curve curve;

		/// <summary>
		/// A value of -1 means no run is active, so _OnTrigger skips cancelling.
		/// </summary>
		int _actionID = -1;
		/// <summary>
		/// Holds the id of the current timeline span, which lets the callback reject updates from
		/// replaced spans.
		/// </summary>
		int _timeID = -1;

		public void OnAnimatorStart(){}
		public void OnAnimatorEnd(){}
		public void OnAnimatorCancel(){}


		public float GetTargetValue( GodotObject go, string targetMember, float alternative = 0 )
		{
			var members = targetMember.Split( "/" );
			var lastMember = members[ members.Length - 1 ];

			var parent = ReflectionHelper.GetMemberByPath< object >( go, members, false );

			if ( parent != null )
			{
				return ReflectionHelper.GetValue< float >( parent, lastMember );
			}

			return alternative;
		}

		public void SetTargetValue( GodotObject go, string targetMember, float value )
		{
			var members = targetMember.Split( "/" );
			var lastMember = members[ members.Length - 1 ];

			var parent = ReflectionHelper.GetMemberByPath< object >( go, members, false );

			// An unresolved path turns the write into a silent no-op.
			if ( parent == null )
			{
				return;
			}

			ReflectionHelper.SetValue( parent, lastMember, value );
		}
		

		protected override void _OnTrigger()
		{
			Nodes.LogInfo( this, "Started Float Tween" );

			if ( _actionID != -1 )
			{
				CancelAction( _actionID );
			}

			_actionID = DispatchStart();
			// If the path cannot be resolved, the tween starts from 0.
			var startValue = GetTargetValue( target, targetMemberPath, 0 );
			AnimationManager.StartAnimation( this, target, targetMemberPath );

			Nodes.LogInfo( this, 
				"Start Value Float Tween",
				HierarchyName.OfAny( target, " ▸ "), target.GetType().Name, targetMemberPath, ">>",  startValue 
			);	


			_timeID = TimeLineManager.ScheduleSpanWith( duration, ( span, type ) => 
			{
				if ( span.id != _timeID )
				{
					return;
				}

				// If another animator has taken this member, or the animation has ended, this
				// update writes nothing.
				if ( ! AnimationManager.IsAnimating( this, target, targetMemberPath ) )
				{
					return;
				}
				var phase = span.phase;

				if ( curve != null )
				{
					phase = curve.Sample( phase );
				}
				
				// With startValue 2, endValue 10 and phase 0.25, Mathf.Lerp gives 2 + 8 × 0.25 =
				// 4; when a curve is set, it reshapes phase first.
				var value = Mathf.Lerp( startValue, endValue, phase );
				SetTargetValue( target, targetMemberPath, value );

				if ( type == TimeLineSpanUpdateType.End )
				{
					SetTargetValue( target, targetMemberPath, value );
					AnimationManager.EndAnimation( this, target, targetMemberPath );
					DispatchEnd( _actionID );
					
					_actionID = -1;
					_timeID = -1;
					
				}
			}, this ).id;
		}

	}
}
