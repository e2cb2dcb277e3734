namespace Welnevio
{
  /// <summary>
  /// Where Nodes.Find looks for a node.
  /// </summary>
  public enum NodePathLocatorType
  {
    DirectChildren
  }
}
