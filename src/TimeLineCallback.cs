using System;

namespace Welnevio;

/// <summary>
/// A callback that the runner of its timeline calls on every frame the timeline advances, until
/// done is set.
/// </summary>
public class TimeLineCallback
{
	public int id;
	public TimeLine timeLine;
	public bool done;
	public Action<TimeLineCallback> callback;
}
