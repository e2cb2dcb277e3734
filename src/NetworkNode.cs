using Godot;

namespace Welnevio
{
  /// <summary>
  /// Base of nodes that take part in networking (managers and containers). No transport exists
  /// yet, so it adds nothing to Node.
  /// </summary>
  [Tool]
  [GlobalClass]
  public partial class NetworkNode : Node
  {
  }
}
