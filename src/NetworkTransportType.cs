/*
 * Networking kinds for nodes; Never_Networked is the only one defined.
 */
namespace Welnevio
{
  public enum NetworkTransportType
  {
    Never_Networked
  }
}
