/*
 * Holds a message's kind and text; ToString returns the text only.
 */
namespace Welnevio
{
  public class Message
  {
    public MessageType type;
    public string content;

    public override string ToString()
    {
      return content;
    }
  }
}
