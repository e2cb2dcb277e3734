namespace Welnevio
{
  /// <summary>
  /// Type argument for generics that carry no data, e.g. EventSlot&lt;Null&gt; for events without a
  /// payload (dispatched with null) or OcTree&lt;T, Null&gt; without per-cell data.
  /// </summary>
  public sealed class Null
  {
  }
}
