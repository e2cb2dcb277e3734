/*
 * Writes the image as PNG after Text.EnsureEndsWith applies ".png" to the path.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class PNGSettings:ImageSaveSettings
  {
    public override void Save( Image image, string path )
    {
      path = Text.EnsureEndsWith( path, ".png");
      image.SavePng( path );
    }
  }
}
