/*
 * Base save format whose Save does nothing unless a subclass overrides it.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class ImageSaveSettings:Resource
  {
    public virtual void Save( Image image, string path)
    {
    }
  }
}
