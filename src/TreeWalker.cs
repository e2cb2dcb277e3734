using System;
using System.Collections.Generic;

namespace Welnevio
{
  /// <summary>
  /// Walks any tree whose parent and children a subclass tells. Walks visit parents before
  /// their children and children in their order.
  /// </summary>
  public abstract class TreeWalker<N> where N : class
  {
    public abstract N Parent( N node );
    public abstract int NumChildren( N node );
    public abstract N ChildAt( N node, int index );

    /// <summary>
    /// Visits the root (unless childrenOnly) and all its descendants.
    /// </summary>
    public void Iterate( N root, Action<N> callback, bool childrenOnly = false )
    {
      Find( root, n => { callback( n ); return false; }, childrenOnly );
    }

    /// <summary>
    /// The first node in walking order that the predicate accepts, or null.
    /// </summary>
    public N Find( N root, Func<N, bool> predicate, bool childrenOnly = false )
    {
      if ( root == null )
      {
        return null;
      }

      var stack = new Stack<N>();

      if ( childrenOnly )
      {
        PushChildren( stack, root );
      }
      else
      {
        stack.Push( root );
      }

      while ( stack.Count > 0 )
      {
        var node = stack.Pop();

        if ( predicate( node ) )
        {
          return node;
        }

        PushChildren( stack, node );
      }

      return null;
    }

    /// <summary>
    /// Like Iterate, but the callback also gets each node's depth (see GetDepth).
    /// </summary>
    public void DepthIterate( N root, Action<N, int> callback, bool childrenOnly = false, Dictionary<N, int> depthMap = null )
    {
      if ( root == null )
      {
        return;
      }

      depthMap = depthMap ?? new Dictionary<N, int>();
      GetDepth( root, depthMap );

      Iterate( root, n => callback( n, GetDepth( n, depthMap ) ), childrenOnly );
    }

    /// <summary>
    /// The number of ancestors of the node: 0 for a node without parent. Depths are looked up in
    /// and added to the depth map when one is given.
    /// </summary>
    public int GetDepth( N node, Dictionary<N, int> depthMap = null )
    {
      if ( node == null )
      {
        return -1;
      }

      if ( depthMap != null && depthMap.TryGetValue( node, out var known ) )
      {
        return known;
      }

      var parent = Parent( node );
      var depth = parent == null ? 0 : GetDepth( parent, depthMap ) + 1;

      if ( depthMap != null )
      {
        depthMap[ node ] = depth;
      }

      return depth;
    }

    /// <summary>
    /// Steps from the node up to the ancestor (0 when it is the node itself), -1 when it is not
    /// an ancestor.
    /// </summary>
    public int GetAncestorDistance( N node, N ancestor )
    {
      if ( ancestor == null )
      {
        return -1;
      }

      var distance = 0;
      var it = node;

      while ( it != null )
      {
        if ( it == ancestor )
        {
          return distance;
        }

        it = Parent( it );
        distance++;
      }

      return -1;
    }

    /// <summary>
    /// Calls the callback with the parent, grandparent and so on, until it returns true or the top
    /// is reached.
    /// </summary>
    public void GetInParents( N node, Func<N, bool> callback )
    {
      var it = node == null ? null : Parent( node );

      while ( it != null )
      {
        if ( callback( it ) )
        {
          return;
        }

        it = Parent( it );
      }
    }

    /// <summary>
    /// Walks from the root; where the callback returns false, the children of that node are not
    /// visited.
    /// </summary>
    public void PruneChildTraversal( N root, Func<N, bool> callback )
    {
      if ( root == null )
      {
        return;
      }

      var stack = new Stack<N>();
      stack.Push( root );

      while ( stack.Count > 0 )
      {
        var node = stack.Pop();

        if ( callback( node ) )
        {
          PushChildren( stack, node );
        }
      }
    }

    void PushChildren( Stack<N> stack, N node )
    {
      for ( int i = NumChildren( node ) - 1; i >= 0; i-- )
      {
        var child = ChildAt( node, i );

        if ( child != null )
        {
          stack.Push( child );
        }
      }
    }
  }
}
