using System;
using Godot;

namespace Welnevio;

/// <summary>
/// A point on a timeline, scheduled by the TimeLineManager and fired by the timeline's runner.
/// A looping event fires at position + k * loopDuration for every whole k.
/// </summary>
public class TimeLineEvent
{
	public int id;
	public TimeLine timeLine;
	public float position;
	public bool looping;
	public float loopDuration;
	public bool persistent;
	public bool wasInside;
	public Action<TimeLineEvent> callback;

	/// <summary>
	/// The first loop point at or after the given position.
	/// </summary>
	public float GetNextLoopPosition( float position )
	{
		var k = Mathf.Ceil( ( position - this.position ) / loopDuration );
		return this.position + k * loopDuration;
	}

	/// <summary>
	/// The last loop point at or before the given position.
	/// </summary>
	public float GetPreviousLoopPosition( float position )
	{
		var k = Mathf.Floor( ( position - this.position ) / loopDuration );
		return this.position + k * loopDuration;
	}
}
