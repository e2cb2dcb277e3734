namespace Welnevio;

/// <summary>
/// ___ (0) means unset, so the style parent decides.
/// </summary>
public enum UIPosition
{
    ___,
    Parent_Anchor,
    From_Layout
}
