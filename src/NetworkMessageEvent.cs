namespace Welnevio
{
  /// <summary>
  /// A message that arrived for a network node (sent through NetworkNodeSlot.onMessage).
  /// </summary>
  public class NetworkMessageEvent
  {
  }
}
