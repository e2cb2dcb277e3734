using System.Collections.Generic;

namespace Welnevio
{
  /// <summary>
  /// Helpers for lists of messages collected while a job runs.
  /// </summary>
  public static class Messages
  {
    public static void Error( List<Message> messages, string content )
    {
      messages.Add( new Message(){ type = MessageType.Error, content = content } );
    }

    public static void Info( List<Message> messages, string content )
    {
      messages.Add( new Message(){ type = MessageType.Info, content = content } );
    }

    public static bool HasError( List<Message> messages )
    {
      return messages.Exists( m => m.type == MessageType.Error );
    }

    /// <summary>
    /// The log level of a message type: 1 for errors up to 4 for verbose messages. A log level of
    /// L shows the messages whose level is at most L.
    /// </summary>
    public static int GetLevel( MessageType type )
    {
      switch ( type )
      {
        case MessageType.Error: return 1;
        case MessageType.Warning: return 2;
        case MessageType.Info: return 3;
        case MessageType.Verbose: return 4;
      }

      return 0;
    }
  }
}
