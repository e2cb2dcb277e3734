using Godot;

namespace Welnevio;

/// <summary>
/// A length of time measured on a timeline. With no timeline set, the TimeLineManager uses game
/// time.
/// </summary>
[Tool]
[GlobalClass]
public partial class Duration:Resource
{
	[Export]
	public float seconds = 1.0f;

	[Export]
	public TimeLine timeLine;

	public float GetDurationInSeconds()
	{
		return seconds;
	}
}
