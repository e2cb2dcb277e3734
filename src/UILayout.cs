namespace Welnevio;

/// <summary>
/// ___ (0) means unset, so the style parent decides.
/// </summary>
public enum UILayout
{
    ___,
    Flow_Left_Top
}
