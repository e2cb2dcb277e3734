/*
 * Kinds of gamepad device; Generic is the only value.
 */
namespace Welnevio;

public enum GamePadDeviceType
{
    Generic
}
