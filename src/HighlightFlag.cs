using Godot;
using Welnevio;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class HighlightFlag:SelectorFlag
  {
  }
}
