/*
 * Describes one weighted option for a scatterer: which scene to place, how likely it is, where to
 * parent it and how to instance it. GetPackedScene hands back the assigned scene, or else packs
 * node3D (or a MeshInstance3D child found under it) into a scene it caches and reuses.
 */
using Godot;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
public partial class GeneratorEntry :Node3D
{

  [Export] public PackedScene packedScene;
  [Export] public Node3D node3D;
  [Export] public bool refreshNode3D;
  [Export] public bool getMeshInstanceChild;

  [ExportGroup( "Instancing" )]
  [Export] public bool useInstancing;
  [Export] public float instancingCullDistance = 1000f;
  [Export] public float instancingCullRange = 500f;
  [Export] public float instancingSplitSize = 25;
  [Export] public Vector3 instancingSplitScatterNoiseAmount = Vector3.Zero;
  [Export] public Vector3 instancingSplitScatterNoiseFrequency = Vector3.Zero;
  [ExportGroup( "" )]

  protected PackedScene _cachedNode3DScene;

  public PackedScene GetPackedScene()
  {
    // An assigned packedScene always takes priority over node3D.
    if( packedScene != null)
    {
      return packedScene;
    }

    // Repacks only when nothing is cached yet or refreshNode3D is set; clearing the flag lets
    // later calls reuse the cache.
    if( refreshNode3D || _cachedNode3DScene == null)
    {
        refreshNode3D = false;

        _cachedNode3DScene = new PackedScene();

        var n = node3D;

        if( getMeshInstanceChild )
        {
            n = Nodes.GetAnyChild<MeshInstance3D>( n);
        }

        _cachedNode3DScene.Pack( n );
    }
    
    return _cachedNode3DScene;
  }

  [Export] public float probability = 1f;
  [Export] public Node3D container;


}
}
