using System;

namespace Welnevio
{
  public static class IDGenerator
  {
    /// <summary>
    /// A new id that no other call returns (a GUID as 32 hex digits).
    /// </summary>
    public static string GenerateID()
    {
      return Guid.NewGuid().ToString( "N" );
    }
  }
}
