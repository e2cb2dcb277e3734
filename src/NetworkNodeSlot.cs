namespace Welnevio
{
  /// <summary>
  /// The member through which messages for its node arrive.
  /// </summary>
  public class NetworkNodeSlot : NetworkNodeMember
  {
    public readonly EventSlot<NetworkMessageEvent> onMessage = new EventSlot<NetworkMessageEvent>();
  }
}
