/*
 * Bakes a depth texture. After clearing the Depth target, it adds a DepthViewEffect compositor
 * effect to the baker and waits one frame so the effect renders. It then stores a dilated capture.
 * This pass changes no materials.
 */
using System.Threading.Tasks;

using Godot;

namespace Welnevio;

[Tool][GlobalClass]
public partial class DepthBakingPass:_XX_BakingPass
{
  public DepthBakingPass()
  {
  }

  protected override void CreateBakingOutputs()
  {
    bakingOutputs = new BakingOutput[]
    {
      BakingOutput.Depth()
    };
  }

  protected override bool KeepsOriginalState(){ return true; }
  protected override bool KeepsCompositors(){ return false; }

  protected override async Task _Bake()
  {
    Clear( BakingTargetType.Depth );

    multiBaker.AddCompositorEffect(new DepthViewEffect());
    
    await Nodes.RequestNextFrame( multiBaker );

    var depthTexture = await GrabDilatedTexture(true,false,true);
    Set( BakingTargetType.Depth, depthTexture );
  }

  private void EnsureBakingOutputs()
  {
    bakingOutputs = new BakingOutput[]
    {
      BakingOutput.Lit()
    };
  }
}
