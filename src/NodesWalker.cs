/*
 * Adapts Godot's node tree to TreeWalker<Node>, answering parent, child count and indexed child
 * with Node's own methods.
 */
using Godot;

namespace Welnevio
{
  /// <summary>
  /// TreeWalker over Godot's scene tree.
  /// </summary>
  public class NodesWalker : TreeWalker<Node>
  {
    /// <summary>
    /// Created once with the class; Get always hands out this same walker.
    /// </summary>
    static NodesWalker _instance = new NodesWalker();

    public static NodesWalker Get()
    {
      return _instance;
    }

    public override Node Parent( Node node )
    {
      return node.GetParent();
    }

    public override int NumChildren( Node node )
    {
      return node.GetChildCount();
    }

    public override Node ChildAt( Node node, int index )
    {
      return node.GetChild( index );
    }
  }
}
