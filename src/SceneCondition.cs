using Godot;

namespace Welnevio
{
  /// <summary>
  /// A yes/no test that lives in the scene as a node, so it can refer to other nodes. Subclasses
  /// give the test in Evaluate.
  /// </summary>
  [Tool]
  [GlobalClass]
  public abstract partial class SceneCondition : Node
  {
    public abstract bool Evaluate();

    /// <summary>
    /// The result of the condition; a missing condition is false.
    /// </summary>
    public static bool Evaluate( SceneCondition condition )
    {
      if ( condition == null )
      {
        return false;
      }

      return condition.Evaluate();
    }
  }
}
