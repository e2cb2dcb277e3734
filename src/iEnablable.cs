/*
 * Objects that report through IsEnabled whether they are enabled.
 */
namespace Welnevio
{
  public interface iEnablable
  {
    bool IsEnabled();
  }
}
