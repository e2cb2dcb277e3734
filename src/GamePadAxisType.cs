namespace Welnevio;

/// <summary>
/// The half of a gamepad axis a sensor or icon stands for: Positive reads right/down, Negative
/// left/up.
/// </summary>
public enum GamePadAxisType
{
    Positive,
    Negative
}
