using Godot;

namespace Welnevio
{
  /// <summary>
  /// The rules of an IntVariable: its value stays within min and max.
  /// </summary>
  [Tool]
  [GlobalClass]
  public partial class IntVariableClass : Resource
  {
    [Export]
    public int min = 0;

    [Export]
    public int max = 100;

    /// <summary>
    /// The value the variable takes when next is requested while it holds current: next clamped
    /// to min..max.
    /// </summary>
    public int SetValue( IntVariable variable, int current, int next )
    {
      return Mathf.Clamp( next, min, max );
    }
  }
}
