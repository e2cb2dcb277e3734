using System.Collections.Generic;

namespace Welnevio
{
  /// <summary>
  /// A file system path with '/' separators. It keeps its root ("res://", "user://", "/" or a
  /// drive like "C:/") and resolves "." and ".." segments.
  /// </summary>
  public class FilePath
  {
    public string fullPath;

    public static FilePath Absolute( string path )
    {
      return new FilePath(){ fullPath = Normalize( path ) };
    }

    /// <summary>
    /// The directory that holds this path.
    /// </summary>
    public FilePath CreateAbsoluteParent()
    {
      SplitRoot( fullPath, out var root, out var rest );

      var index = rest.LastIndexOf( '/' );
      var parentRest = index == -1 ? "" : rest.Substring( 0, index );

      return new FilePath(){ fullPath = root + parentRest };
    }

    /// <summary>
    /// The path reached by going from this directory along the relative path; an absolute path is
    /// taken as it is.
    /// </summary>
    public FilePath MakeRelative( string relativePath )
    {
      var normalized = relativePath.Replace( '\\', '/' );
      SplitRoot( normalized, out var root, out var _ );

      if ( root != "" )
      {
        return Absolute( normalized );
      }

      var combined = fullPath.EndsWith( "/" ) ? fullPath + normalized : fullPath + "/" + normalized;

      return Absolute( combined );
    }

    static string Normalize( string path )
    {
      SplitRoot( path.Replace( '\\', '/' ), out var root, out var rest );

      var segments = new List<string>();

      foreach ( var segment in rest.Split( '/' ) )
      {
        if ( segment == "" || segment == "." )
        {
          continue;
        }

        if ( segment == ".." && segments.Count > 0 && segments[ segments.Count - 1 ] != ".." )
        {
          segments.RemoveAt( segments.Count - 1 );
          continue;
        }

        if ( segment == ".." && root != "" )
        {
          continue;
        }

        segments.Add( segment );
      }

      return root + string.Join( "/", segments );
    }

    static void SplitRoot( string path, out string root, out string rest )
    {
      var schemeEnd = path.IndexOf( "://" );

      if ( schemeEnd != -1 )
      {
        root = path.Substring( 0, schemeEnd + 3 );
      }
      else if ( path.StartsWith( "/" ) )
      {
        root = "/";
      }
      else if ( path.Length >= 2 && path[ 1 ] == ':' && char.IsLetter( path[ 0 ] ) )
      {
        root = path.Substring( 0, 2 ) + "/";
      }
      else
      {
        root = "";
      }

      rest = path.Length > root.Length ? path.Substring( root.Length ) : "";
      rest = rest.TrimStart( '/' );
    }
  }
}
