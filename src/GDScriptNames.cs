using System.Text;

namespace Welnevio
{
  /// <summary>
  /// Godot's names (snake_case, as in GDScript and shaders) and their C# forms.
  /// </summary>
  public static class GDScriptNames
  {
    /// <summary>
    /// The PascalCase C# name of a snake_case name: "albedo_texture" becomes "AlbedoTexture".
    /// </summary>
    public static string ToCS( string name )
    {
      var sb = new StringBuilder();
      var upperNext = true;

      foreach ( var c in name )
      {
        if ( c == '_' )
        {
          upperNext = true;
          continue;
        }

        sb.Append( upperNext ? char.ToUpperInvariant( c ) : c );
        upperNext = false;
      }

      return sb.ToString();
    }
  }
}
