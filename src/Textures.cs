using Godot;

namespace Welnevio
{
  public static class Textures
  {
    /// <summary>
    /// Saves the texture's image in the format of the path's extension: jpg/jpeg and webp with
    /// the quality (0..1, webp lossless at 1), exr, else png.
    /// </summary>
    public static void Save( Texture2D texture, string path, float quality )
    {
      var image = texture.GetImage();
      var extension = path.GetExtension().ToLower();
      Error error;

      switch ( extension )
      {
        case "jpg":
        case "jpeg":
        {
          error = image.SaveJpg( path, quality );
          break;
        }

        case "webp":
        {
          error = image.SaveWebp( path, quality < 1, quality );
          break;
        }

        case "exr":
        {
          error = image.SaveExr( path );
          break;
        }

        default:
        {
          error = image.SavePng( path );
          break;
        }
      }

      if ( error != Error.Ok )
      {
        RJLog.Error( "Could not save texture:", path, error );
      }
    }
  }
}
