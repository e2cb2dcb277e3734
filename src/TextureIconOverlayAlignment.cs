/*
 * Four alignment choices; None, being first, is the enum's default value.
 */
namespace Welnevio;

public enum TextureIconOverlayAlignment
{
    None,
    Left,
    Right,
    Unspecified
}
