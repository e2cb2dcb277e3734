namespace Welnevio
{
  /// <summary>
  /// Nodes that react when NodeState switches their processing, input, physics, signals or
  /// visibility.
  /// </summary>
  public interface iNodeState
  {
    void OnNodeStateChanged();
  }
}
