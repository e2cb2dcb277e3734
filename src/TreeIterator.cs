/*
 * Walks the direct children of one node by index, asking a TreeWalker for the child count and each
 * child; GetIterator builds one only for DirectChildren and returns null for any other type.
 */
namespace Welnevio
{
  /// <summary>
  /// Steps through nodes of a tree: while HasNext(), MoveToNext() and read Current().
  /// </summary>
  public class TreeIterator<T> where T : class
  {
    TreeWalker<T> _walker;
    T _node;
    /// <summary>
    /// Starts at -1 so the first MoveToNext lands on child 0; Current returns null before that
    /// step.
    /// </summary>
    int _index = -1;

    public static TreeIterator<T> GetIterator( TreeIteratorType type, T node, TreeWalker<T> walker )
    {
      switch ( type )
      {
        case TreeIteratorType.DirectChildren:
        {
          return new TreeIterator<T>(){ _walker = walker, _node = node };
        }
      }

      return null;
    }

    public bool HasNext()
    {
      return _node != null && _index + 1 < _walker.NumChildren( _node );
    }

    public void MoveToNext()
    {
      _index++;
    }

    public T Current()
    {
      if ( _node == null || _index < 0 || _index >= _walker.NumChildren( _node ) )
      {
        return null;
      }

      return _walker.ChildAt( _node, _index );
    }
  }
}
