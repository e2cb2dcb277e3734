using Godot;

namespace Welnevio
{
  /// <summary>
  /// A part of an INetworkNode that is bound to its node.
  /// </summary>
  public class NetworkNodeMember
  {
    protected Node _node;

    public void _SetNode( Node node )
    {
      _node = node;
    }
  }
}
