/*
 * Bakes the scene as normally rendered. It clears the Lit target, waits one frame on the baker
 * reached through textureBaker, and stores a dilated capture. It uses the same flags as the albedo
 * pass and keeps the materials and compositors.
 */
using System.Threading.Tasks;

using Godot;

namespace Welnevio;

[Tool][GlobalClass]
public partial class LitBakingPass:_XX_BakingPass
{
  public LitBakingPass()
  {
  }

  protected override void CreateBakingOutputs()
  {
    bakingOutputs = new BakingOutput[]
    {
      BakingOutput.Lit()
    };
  }

  protected override bool KeepsOriginalState(){ return true; }
  protected override bool KeepsCompositors(){ return true; }

  protected override async Task _Bake()
  {
    Clear( BakingTargetType.Lit );
    await Nodes.RequestNextFrame( textureBaker.multiBaker );

    var litTexture = await GrabDilatedTexture(true,true,true);
    Set( BakingTargetType.Lit, litTexture );
  }

  private void EnsureBakingOutputs()
  {
    bakingOutputs = new BakingOutput[]
    {
      BakingOutput.Lit()
    };
  }
}
