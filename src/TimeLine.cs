using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/TimeLineManager.svg" )]
public partial class TimeLine:Resource
{
	/// <summary>
	/// Starts playing as soon as the TimeLineManager creates its runner.
	/// </summary>
	[Export]
	public bool autoStart = true;

	/// <summary>
	/// Keeps running while the scene tree is paused. Real time sets this, game time does not.
	/// </summary>
	[Export]
	public bool executesInPause = false;

	/// <summary>
	/// The runner's speed when it is created: 1 is normal speed, 0 stops the timeline.
	/// </summary>
	[Export]
	public float startSpeed = 1.0f;

	/// <summary>
	/// Seconds since the engine started, read from the OS clock and not affected by any time scale.
	/// </summary>
	public static float osTime => Time.GetTicksMsec() / 1000f;

	TimeLineRunner _runner;

	/// <summary>
	/// The runner that the TimeLineManager keeps for this timeline, or null when no manager lists it.
	/// </summary>
	public TimeLineRunner runner
	{
		get
		{
			if ( _runner != null && GodotObject.IsInstanceValid( _runner.manager ) && _runner.manager.IsInsideTree() )
			{
				return _runner;
			}

			var manager = TimeLineManager.Get();

			_runner = manager == null ? null : manager.GetRunner( this );

			return _runner;
		}
	}

	/// <summary>
	/// The runner's position in seconds. A timeline without a runner (for example one created in
	/// code, or any timeline in the editor before a manager runs it) follows the OS clock.
	/// </summary>
	public float position
	{
		get
		{
			var r = runner;
			return r == null ? osTime : r.position;
		}
	}

	/// <summary>
	/// The runner's advance in this frame. Without a runner it is the real time of one frame at the
	/// current frame rate.
	/// </summary>
	public float delta
	{
		get
		{
			var r = runner;

			if ( r != null )
			{
				return r.currentDelta;
			}

			return 1.0f / Mathf.Max( 1.0f, (float) Engine.GetFramesPerSecond() );
		}
	}

	/// <summary>
	/// Looping phase 0..1 of a cycle of the given duration, shifted by offset seconds. A duration of
	/// 0 or less gives phase 0.
	/// </summary>
	public float ComputePhase( float duration, float offset )
	{
		if ( duration <= 0 )
		{
			return 0;
		}

		return Mathf.PosMod( position + offset, duration ) / duration;
	}
}
