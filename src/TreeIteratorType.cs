namespace Welnevio
{
  /// <summary>
  /// Which nodes a TreeIterator visits.
  /// </summary>
  public enum TreeIteratorType
  {
    DirectChildren
  }
}
