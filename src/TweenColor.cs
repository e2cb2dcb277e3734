/*
 * Animates a Color member of the exported target, reached through a slash-separated member path,
 * from its value at trigger time to endValue over duration. _OnTrigger cancels any run still in
 * flight, reads the start value and registers the animation with AnimationManager. It then
 * schedules a timeline span whose callback writes an interpolated color on each update. The
 * callback ignores stale spans and stops writing once AnimationManager no longer reports this
 * animation. At the span's end it releases the animation, dispatches the end event and resets both
 * ids to -1.
 */
using Godot;
using Godot.Collections;
using System;

namespace Welnevio
{
	[GlobalClass]
	[Icon( "res://addons/welnevio_action_library/Icons/Tween.svg")]
	[Tool]
	public partial class TweenColor:SequenceAction, Animator
	{
		[Export]
		public GodotObject target;
		[Export]
		public string targetMemberPath;
		[Export]
		public Color endValue;
		[Export]
		public Duration duration;
		[Export]
		public Curve curve;

		/// <summary>
		/// A value of -1 means no run is active; any other value is the id returned by
		/// DispatchStart.
		/// </summary>
		int _actionID = -1;
		int _timeID = -1;

		public void OnAnimatorStart(){}
		public void OnAnimatorEnd(){}
		public void OnAnimatorCancel(){}


		public Color GetTargetValue( GodotObject go, string targetMember, Color alternative )
		{
			var members = targetMember.Split( "/" );
			var lastMember = members[ members.Length - 1 ];

			var parent = ReflectionHelper.GetMemberByPath< object >( go, members, false );

			// An unresolved path yields the caller's fallback; _OnTrigger passes Colors.White.
			if ( parent != null )
			{
				return ReflectionHelper.GetValue< Color >( parent, lastMember );
			}

			return alternative;
		}

		public void SetTargetValue( GodotObject go, string targetMember, Color value )
		{
			var members = targetMember.Split( "/" );
			var lastMember = members[ members.Length - 1 ];

			var parent = ReflectionHelper.GetMemberByPath< object >( go, members, false );

			// If the path does not resolve, the write silently does nothing.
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
			var startValue = GetTargetValue( target, targetMemberPath, Colors.White );
			AnimationManager.StartAnimation( this, target, targetMemberPath );

			Nodes.LogInfo( this, 
				"Start Value Float Tween",
				HierarchyName.OfAny( target, " ▸ "), target.GetType().Name, targetMemberPath, ">>",  startValue 
			);	


			_timeID = TimeLineManager.ScheduleSpanWith( duration, ( span, type ) => 
			{
				// A later trigger overwrites _timeID, so any callback still arriving from an older
				// span stops here.
				if ( span.id != _timeID )
				{
					return;
				}

				if ( ! AnimationManager.IsAnimating( this, target, targetMemberPath ) )
				{
					return;
				}
				var phase = span.phase;

				if ( curve != null )
				{
					phase = curve.Sample( phase );
				}
				
				var value = ColorX.Lerp( startValue, endValue, phase );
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
