using Godot;

namespace Welnevio;

/// <summary>
/// How a style value blends to a new one: over duration seconds of the time line, shaped by the
/// curve (linear without one).
/// </summary>
[Tool]
[GlobalClass]
public partial class TransitionSettings:Resource
{
    [Export] public TimeLine timeLine;
    [Export] public float duration = 0.3f;
    [Export] public Curve curve;
}
