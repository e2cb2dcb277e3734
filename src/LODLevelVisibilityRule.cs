/*
 * Base resource for LOD visibility rules; the default Evaluate returns false for any node.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class LODLevelVisibilityRule:Resource
  {
    public virtual bool Evaluate( LODNode lodNode )
    {
      return false;
    }
  }
}
