using Godot;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welnevio
{
  public static class Nodes
  {
    // ---------------------------------------------------------------------------------------------
    // Logging

    public static void LogInfo( this GodotObject context, params object[] messages )
    {
      RJLog.Log( GetLogPrefix( context ), RJLog.GetLogString( messages ) );
    }

    public static void LogInfoIf( this GodotObject context, bool condition, params object[] messages )
    {
      if ( ! condition )
      {
        return;
      }

      LogInfo( context, messages );
    }

    public static void LogError( this GodotObject context, params object[] messages )
    {
      RJLog.Error( GetLogPrefix( context ), RJLog.GetLogString( messages ) );
    }

    static string GetLogPrefix( GodotObject context )
    {
      return "[" + HierarchyName.OfAny( context ) + "]";
    }

    // ---------------------------------------------------------------------------------------------
    // Scene tree access

    /// <summary>
    /// The running scene tree: the one of the context when it is inside a tree, else the main loop.
    /// </summary>
    static SceneTree GetSceneTree( Node context = null )
    {
      if ( context != null && GodotObject.IsInstanceValid( context ) && context.IsInsideTree() )
      {
        return context.GetTree();
      }

      return Engine.GetMainLoop() as SceneTree;
    }

    /// <summary>
    /// The root the user's nodes live under: the edited scene in the editor, the tree's root
    /// window in a running game.
    /// </summary>
    public static Node GetSceneRoot( Node context = null )
    {
      var tree = GetSceneTree( context );

      if ( tree == null )
      {
        return null;
      }

      if ( Engine.IsEditorHint() && tree.EditedSceneRoot != null )
      {
        return tree.EditedSceneRoot;
      }

      return tree.Root;
    }

    public static async Task RequestNextFrame( this Node node )
    {
      var tree = GetSceneTree( node );
      await tree.ToSignal( tree, SceneTree.SignalName.ProcessFrame );
    }

    /// <summary>
    /// The wait of one async step: the duration of a frame of the node, so a long job that waits
    /// this long between its steps spreads over frames.
    /// </summary>
    public static float StartAsyncTimer( Node node )
    {
      return (float) node.GetProcessDeltaTime();
    }

    /// <summary>
    /// Waits the given seconds on a scene tree timer (a wait of 0 or less waits one frame) and
    /// returns the wait, so it can be passed again for the next step.
    /// </summary>
    public static async Task<float> WaitForAsyncTimer( Node node, float timerOrDelay )
    {
      var tree = GetSceneTree( node );

      if ( timerOrDelay <= 0 )
      {
        await tree.ToSignal( tree, SceneTree.SignalName.ProcessFrame );
        return timerOrDelay;
      }

      var timer = tree.CreateTimer( timerOrDelay );
      await tree.ToSignal( timer, SceneTreeTimer.SignalName.Timeout );
      return timerOrDelay;
    }

    // ---------------------------------------------------------------------------------------------
    // Iteration

    /// <summary>
    /// Visits the root and all its descendants, parents before their children.
    /// </summary>
    public static void ForEach( Node root, Action<Node> action )
    {
      if ( root == null )
      {
        return;
      }

      action( root );

      var numChildren = root.GetChildCount();

      for ( int i = 0; i < numChildren; i++ )
      {
        ForEach( root.GetChild( i ), action );
      }
    }

    /// <summary>
    /// Visits every node of type T in the root's subtree, the root included.
    /// </summary>
    public static void ForEach<T>( Node root, Action<T> action ) where T : class
    {
      ForEach( root, 
        ( n ) =>
        {
          if ( n is T t )
          {
            action( t );
          }
        }
      );
    }

    public static void Iterate( Node[] roots, Action<Node> action )
    {
      if ( roots == null )
      {
        return;
      }

      foreach ( var root in roots )
      {
        ForEach( root, action );
      }
    }

    public static void ForEachInRoot( Node node, Action<Node> action )
    {
      ForEach( GetSceneRoot( node ), action );
    }

    public static void ForEachInRoot<T>( Node node, Action<T> action ) where T : class
    {
      ForEach<T>( GetSceneRoot( node ), action );
    }

    public static void ForEachInScene<T>( Action<T> action ) where T : class
    {
      ForEach<T>( GetSceneRoot(), action );
    }

    public static void ForEachDirectChild<T>( this Node parent, Action<T> action ) where T : class
    {
      if ( parent == null )
      {
        return;
      }

      var numChildren = parent.GetChildCount();

      for ( int i = 0; i < numChildren; i++ )
      {
        if ( parent.GetChild( i ) is T t )
        {
          action( t );
        }
      }
    }

    // ---------------------------------------------------------------------------------------------
    // Getting nodes

    public static List<T> GetDirectChildren<T>( this Node parent ) where T : class
    {
      var list = new List<T>();
      ForEachDirectChild<T>( parent, t => list.Add( t ) );
      return list;
    }

    /// <summary>
    /// The first direct child of type T.
    /// </summary>
    public static T GetChild<T>( this Node node ) where T : Node
    {
      var numChildren = node.GetChildCount();

      for ( int i = 0; i < numChildren; i++ )
      {
        if ( node.GetChild( i ) is T t )
        {
          return t;
        }
      }

      return null;
    }

    /// <summary>
    /// The last direct child of type T.
    /// </summary>
    public static T GetLastChild<T>( this Node parent ) where T : Node
    {
      for ( int i = parent.GetChildCount() - 1; i >= 0; i-- )
      {
        if ( parent.GetChild( i ) is T t )
        {
          return t;
        }
      }

      return null;
    }

    public static T GetFromDirectChildren<T>( this Node parent, Selector selector ) where T : Node
    {
      return Selectors.GetFromDirectChildren<T>( parent, selector );
    }

    /// <summary>
    /// The first descendant of type T (depth first, parents before children), not the node itself.
    /// </summary>
    public static T GetAnyChild<T>( Node node ) where T : class
    {
      if ( node == null )
      {
        return null;
      }

      var numChildren = node.GetChildCount();

      for ( int i = 0; i < numChildren; i++ )
      {
        var child = node.GetChild( i );

        if ( child is T t )
        {
          return t;
        }

        var inChild = GetAnyChild<T>( child );

        if ( inChild != null )
        {
          return inChild;
        }
      }

      return null;
    }

    /// <summary>
    /// The node itself when it is a T, else its first descendant of type T.
    /// </summary>
    public static T Get<T>( this Node node ) where T : class
    {
      if ( node is T t )
      {
        return t;
      }

      return GetAnyChild<T>( node );
    }

    /// <summary>
    /// Every node of type T among the given nodes and their descendants.
    /// </summary>
    public static List<T> GetAnyChildren<T>( Node[] nodes ) where T : class
    {
      var list = new List<T>();
      Iterate( nodes, n => { if ( n is T t ){ list.Add( t ); } } );
      return list;
    }

    public static List<T> GetAll<T>( this Node root, Func<T, bool> filter = null, bool includeSelf = false ) where T : class
    {
      var list = new List<T>();

      ForEach<T>( root, 
        t =>
        {
          if ( ! includeSelf && t == (object) root )
          {
            return;
          }

          if ( filter == null || filter( t ) )
          {
            list.Add( t );
          }
        }
      );

      return list;
    }

    public static T FindParentThatIs<T>( this Node node ) where T : class
    {
      var it = node == null ? null : node.GetParent();

      while ( it != null )
      {
        if ( it is T t )
        {
          return t;
        }

        it = it.GetParent();
      }

      return null;
    }

    public static T Find<T>( Node node, NodePathLocatorType locator ) where T : class
    {
      if ( node == null )
      {
        return null;
      }

      switch ( locator )
      {
        case NodePathLocatorType.DirectChildren:
        {
          T found = null;
          ForEachDirectChild<T>( node, t => { if ( found == null ){ found = t; } } );
          return found;
        }
      }

      return null;
    }

    public static NodePath GetNodePath( this Node node )
    {
      return node.GetPath();
    }

    public static T EnsureValid<T>( T node ) where T : Node
    {
      return node != null && GodotObject.IsInstanceValid( node ) ? node : null;
    }

    // ---------------------------------------------------------------------------------------------
    // Creating, moving, destroying

    /// <summary>
    /// Adds a node to the parent and gives it the parent's owner (or the parent when it has none),
    /// so nodes created by editor tools show up in the scene and are saved with it.
    /// </summary>
    static void AddAndOwn( Node parent, Node child, bool readableName = false )
    {
      parent.AddChild( child, readableName );
      child.Owner = parent.Owner ?? parent;
    }

    public static T CreateChild<T>( this Node parent, string name = null ) where T : Node, new()
    {
      var child = new T();

      if ( name != null )
      {
        child.Name = name;
      }

      // Without a name the node is called after its type ("WorldEnvironment"), not "@WorldEnvironment@2".
      AddAndOwn( parent, child, name == null );

      return child;
    }

    public static T GetOrCreateChild<T>( this Node parent, string name ) where T : Node, new()
    {
      var numChildren = parent.GetChildCount();

      for ( int i = 0; i < numChildren; i++ )
      {
        // Without a name the first child of type T is the one.
        if ( parent.GetChild( i ) is T t && ( name == null || t.Name == name ) )
        {
          return t;
        }
      }

      return CreateChild<T>( parent, name );
    }

    public static Node CreateChildFromDuplicate( Node parent, Node source, string name )
    {
      var duplicate = source.Duplicate();

      if ( name != null )
      {
        duplicate.Name = name;
      }

      AddAndOwn( parent, duplicate );

      return duplicate;
    }

    public static void SetParent( this Node node, Node parent )
    {
      var oldParent = node.GetParent();

      if ( oldParent == parent )
      {
        return;
      }

      if ( oldParent != null )
      {
        oldParent.RemoveChild( node );
      }

      // Only moved, not owned: nodes built from data (glyphs) are not saved into the scene.
      parent.AddChild( node );
    }

    /// <summary>
    /// Frees the node after taking it out of its parent; queued (end of frame) or at once.
    /// </summary>
    public static void SelfDestroy( this Node node, bool queue = true )
    {
      var parent = node.GetParent();

      if ( parent != null )
      {
        parent.RemoveChild( node );
      }

      if ( queue )
      {
        node.QueueFree();
      }
      else
      {
        node.Free();
      }
    }

    public static void RemoveAndDelete( this Node node )
    {
      SelfDestroy( node, false );
    }

    /// <summary>
    /// Queues every child for deletion. Unless keepNode is set, the children also leave the
    /// tree at once, so a rebuild in the same frame does not see them.
    /// </summary>
    public static void DestroyChildren( this Node node, bool keepNode = false, bool includeInternal = false )
    {
      var children = node.GetChildren( includeInternal );

      foreach ( var child in children )
      {
        if ( ! keepNode )
        {
          node.RemoveChild( child );
        }

        child.QueueFree();
      }
    }

    public static void RemoveAndDeleteChildren( Node node, bool includeInternal = false, bool queueFree = false )
    {
      var children = node.GetChildren( includeInternal );

      foreach ( var child in children )
      {
        SelfDestroy( child, queueFree );
      }
    }

    public static void RemoveAndDeleteChildrenOfType<T>( Node node ) where T : Node
    {
      var children = GetDirectChildren<T>( node );

      foreach ( var child in children )
      {
        SelfDestroy( child, false );
      }
    }

    // ---------------------------------------------------------------------------------------------
    // Saving

    /// <summary>
    /// Saves the node and its subtree as a scene. The descendants are owned by the node while it
    /// is packed, then get their former owners back.
    /// </summary>
    public static void SaveAs( this Node node, string path )
    {
      var owners = new Dictionary<Node, Node>();

      ForEach( node, 
        n =>
        {
          if ( n == node )
          {
            return;
          }

          owners[ n ] = n.Owner;
          n.Owner = node;
        }
      );

      var scene = new PackedScene();
      var packError = scene.Pack( node );

      foreach ( var entry in owners )
      {
        entry.Key.Owner = entry.Value;
      }

      if ( packError != Error.Ok )
      {
        LogError( node, "Could not pack scene:", packError );
        return;
      }

      var saveError = ResourceSaver.Save( scene, path );

      if ( saveError != Error.Ok )
      {
        LogError( node, "Could not save scene:", path, saveError );
      }
    }

    public static void SaveAs( this Resource resource, string path )
    {
      var saveError = ResourceSaver.Save( resource, path );

      if ( saveError != Error.Ok )
      {
        LogError( resource, "Could not save resource:", path, saveError );
      }
    }
  }
}
