using Godot;

namespace Welnevio
{
  /// <summary>
  /// Finds the single node of type T in the running scene tree (the edited scene in the editor).
  /// The found node is remembered while it is alive and inside the tree.
  /// </summary>
  public static class Unique<T> where T : class
  {
    static T _cached;

    public static T Get( Node context = null )
    {
      if ( _cached is Node cachedNode && GodotObject.IsInstanceValid( cachedNode ) && cachedNode.IsInsideTree() )
      {
        var cachedRoot = Nodes.GetSceneRoot( context );

        if ( cachedRoot != null && ( cachedRoot == cachedNode || cachedRoot.IsAncestorOf( cachedNode ) ) )
        {
          return _cached;
        }
      }

      _cached = null;

      var root = Nodes.GetSceneRoot( context );

      if ( root == null )
      {
        return null;
      }

      _cached = Nodes.Get<T>( root );

      return _cached;
    }
  }
}
