namespace Welnevio
{
  /// <summary>
  /// Sent by a SequenceAction when one of its runs ends (success) or is cancelled (no success).
  /// </summary>
  public class SequenceActionFinishedEvent
  {
    /// <summary>
    /// The id DispatchStart gave the run.
    /// </summary>
    public int id;
    public bool success;
  }
}
