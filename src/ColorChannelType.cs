/*
 * A colour channel to read; Luminance is computed from red, green and blue.
 */
namespace Welnevio
{
  public enum ColorChannelType
  {
    Red,
    Green,
    Blue,
    Alpha,
    Luminance
  }
}
