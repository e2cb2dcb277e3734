using Godot;

namespace Welnevio
{
  public class GodotEditorHelper 
  {

    /// <summary>
    /// Returns the path unchanged.
    /// </summary>
    public static string AbsoluteToResourcePath( string path )
    {
      return path;
    }

    public static bool IsProjectPath( string path )
    {
      return path.StartsWith("res://") || path.StartsWith("user://");
    }


    public static void UpdateFile( string path )
    {
    }

  }
}
