using System.Collections.Generic;

namespace Welnevio
{
  /// <summary>
  /// A node that can be sent over the network: how it is transported, which peer owns it, and
  /// the members that carry its data and messages.
  /// </summary>
  public interface INetworkNode
  {
    NetworkTransportType GetNetworkType();
    int GetNetworkOwner();
    List<NetworkNodeMember> GetNetworkNodeMembers();
  }
}
