using Godot;

namespace Welnevio
{
  /// <summary>
  /// A yes/no test stored as a resource. Subclasses give the test in Evaluate.
  /// </summary>
  [Tool]
  [GlobalClass]
  public abstract partial class Condition : Resource
  {
    public abstract bool Evaluate();

    /// <summary>
    /// The result of the condition; a missing condition is false.
    /// </summary>
    public static bool Evaluate( Condition condition )
    {
      if ( condition == null )
      {
        return false;
      }

      return condition.Evaluate();
    }
  }
}
