/*
 * Names two kinds of redraw request: the control itself, or its layout.
 */
using Godot;

namespace Welnevio;

public class RedrawCue
{
  public enum CueType
  {
    Self,
    Layout
  }
}
