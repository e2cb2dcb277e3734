using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  public static class HierarchyName
  {
    /// <summary>
    /// The names from the topmost ancestor down to the node, joined by the separator, e.g.
    /// "root > Level > Player".
    /// </summary>
    public static string Of( Node node, string separator = " > " )
    {
      if ( node == null )
      {
        return "null";
      }

      if ( ! GodotObject.IsInstanceValid( node ) )
      {
        return "<freed>";
      }

      var names = new List<string>();
      var it = node;

      while ( it != null )
      {
        names.Add( it.Name );
        it = it.GetParent();
      }

      names.Reverse();

      return string.Join( separator, names );
    }

    public static string Of( Node[] nodes, string separator = " > " )
    {
      if ( nodes == null )
      {
        return "null";
      }

      var names = new List<string>();

      foreach ( var n in nodes )
      {
        names.Add( Of( n, separator ) );
      }

      return "[ " + string.Join( ", ", names ) + " ]";
    }

    /// <summary>
    /// A saved resource is named by its path segments (without "res://") joined by the separator;
    /// an unsaved one by its type and resource name.
    /// </summary>
    public static string Of( Resource resource, string separator = " > " )
    {
      if ( resource == null )
      {
        return "null";
      }

      var path = resource.ResourcePath;

      if ( string.IsNullOrEmpty( path ) )
      {
        var name = resource.ResourceName;
        var typeName = resource.GetType().Name;
        return string.IsNullOrEmpty( name ) ? "(" + typeName + ")" : "(" + typeName + ")" + separator + name;
      }

      if ( path.StartsWith( "res://" ) )
      {
        path = path.Substring( "res://".Length );
      }

      return string.Join( separator, path.Split( '/' ) );
    }

    public static string OfAny( object any, string separator = " > " )
    {
      if ( any == null )
      {
        return "null";
      }

      if ( any is Node node )
      {
        return Of( node, separator );
      }

      if ( any is Node[] nodes )
      {
        return Of( nodes, separator );
      }

      if ( any is Resource resource )
      {
        return Of( resource, separator );
      }

      return any.ToString();
    }
  }
}
