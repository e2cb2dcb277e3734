namespace Welnevio
{
  /// <summary>
  /// Kinds of messages, from the most to the least important.
  /// </summary>
  public enum MessageType
  {
    Error,
    Warning,
    Info,
    Verbose
  }
}
