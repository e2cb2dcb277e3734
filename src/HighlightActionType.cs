/*
 * Marks a highlight action as its Start or its End.
 */
namespace Welnevio
{
  public enum HighlightActionType
  {
    Start,
    End
  }
}
