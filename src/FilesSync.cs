using Godot;
using System.Text.Json;

namespace Welnevio
{
  /// <summary>
  /// Reads and writes text files right away (not in the background). Paths may be res://,
  /// user:// or absolute.
  /// </summary>
  public static class FilesSync
  {
    public static string LoadUTF8( string path )
    {
      using var file = FileAccess.Open( path, FileAccess.ModeFlags.Read );

      if ( file == null )
      {
        RJLog.Error( "Could not open file:", path, FileAccess.GetOpenError() );
        return null;
      }

      return file.GetAsText();
    }

    /// <summary>
    /// Writes the text, creating the file's directory when it does not exist.
    /// </summary>
    public static void SaveUTF8( string path, string content )
    {
      var directory = path.GetBaseDir();

      if ( directory != "" && ! DirAccess.DirExistsAbsolute( directory ) )
      {
        DirAccess.MakeDirRecursiveAbsolute( directory );
      }

      using var file = FileAccess.Open( path, FileAccess.ModeFlags.Write );

      if ( file == null )
      {
        RJLog.Error( "Could not write file:", path, FileAccess.GetOpenError() );
        return;
      }

      file.StoreString( content );
    }

    /// <summary>
    /// Writes the public fields and properties of the object as indented JSON.
    /// </summary>
    public static void SaveJSON( string path, object data )
    {
      var options = new JsonSerializerOptions(){ IncludeFields = true, WriteIndented = true };
      SaveUTF8( path, JsonSerializer.Serialize( data, data.GetType(), options ) );
    }
  }
}
