/*
 * Bakes an albedo texture. Each Node3D under the baking target container has its material replaced
 * with an unshaded copy of its colour and alpha settings. After one frame renders, a dilated
 * capture is stored in the Albedo target.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

using Godot;

namespace Welnevio;

[Tool][GlobalClass]
public partial class AlbedoBakingPass:_XX_BakingPass
{
  public AlbedoBakingPass()
  {
  }

  protected override void CreateBakingOutputs()
  {
    bakingOutputs = new BakingOutput[]
    {
      BakingOutput.Albedo()
    };
  }

  protected override bool KeepsOriginalState(){ return false; }
  protected override bool KeepsCompositors(){ return true; }

  protected override async Task _Bake()
  {
    Clear( BakingTargetType.Albedo );
    // The materials are swapped before RequestNextFrame so that the grabbed frame is rendered with
    // the replacements, not the previous materials.
    SetMaterial();

    await Nodes.RequestNextFrame( multiBaker );

    var albedoTexture = await GrabDilatedTexture(true,true,true);

    Set( BakingTargetType.Albedo, albedoTexture );
  }

  public void SetMaterial()
  {
    // Maps each original material to its replacement. For example, three meshes sharing one
    // material get one new StandardMaterial3D, assigned three times.
    var m = new Dictionary<Material,Material>();

    Nodes.ForEach<Node3D>(
      multiBaker.X_bakingTargetContainer,
      (Node3D n)=>
      {
        SetMaterial(n,m);
      }
    );
  }

  private void SetMaterial(Node3D n, Dictionary<Material, Material> materials)
  {
    var m = Materials.Get<Material>( n , 0 );

    // A node with no material at this index is skipped and keeps its current setup.
    if (m==null)
    {
      return;
    }

    if (!materials.ContainsKey( m ))
    {
      // A material that is not a StandardMaterial3D gets this default StandardMaterial3D with
      // nothing copied.
      var am = new StandardMaterial3D();

      if ( m is StandardMaterial3D stdMaterial )
      {
        am.AlbedoColor = stdMaterial.AlbedoColor;
        am.AlbedoTexture = stdMaterial.AlbedoTexture;
        am.Uv1Scale = stdMaterial.Uv1Scale;
        am.Uv1Offset = stdMaterial.Uv1Offset;

        am.Transparency = stdMaterial.Transparency;
        am.AlphaScissorThreshold = stdMaterial.AlphaScissorThreshold;
        am.AlphaAntialiasingMode = stdMaterial.AlphaAntialiasingMode;
        am.AlphaAntialiasingEdge = stdMaterial.AlphaAntialiasingEdge;

        // Unshaded shading means the capture shows albedo colour without lighting.
        am.ShadingMode = BaseMaterial3D.ShadingModeEnum.Unshaded;

      }

      materials[m] = am;
    }

    Materials.Set( n, materials[m], 0);

  }
}
