namespace Welnevio;

/// <summary>
/// ___ (0) means unset, so the style parent decides.
/// </summary>
public enum UILineWrap
{
    ___,
    Invalid,
    Wrap_On_Overflow,
    Wrap_Never,
    Wrap_Always
}
