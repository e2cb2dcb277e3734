/*
 * Saves an image by passing it to the settings object it is given.
 */
using Godot;

namespace Welnevio
{
  public class Images
  {
    public void Save( Image img, string path, ImageSaveSettings saveSettings )
    {
      saveSettings.Save( img, path );
    }
  }
}
