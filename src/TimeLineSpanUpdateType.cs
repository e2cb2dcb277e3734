namespace Welnevio;

/// <summary>
/// Which part of a span a span callback is called for.
/// </summary>
public enum TimeLineSpanUpdateType
{
	/// <summary>The span's start lies in this frame.</summary>
	Start,
	/// <summary>The frame lies inside the span (runner).</summary>
	InSpan,
	/// <summary>Start and end both lie in this frame; End follows in the same frame.</summary>
	CompletelyInside,
	/// <summary>The span's end lies in this frame.</summary>
	End,
	/// <summary>An update between Start and End of a span run in the editor.</summary>
	Update
}
