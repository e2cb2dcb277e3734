/*
 * Configures a multi-texture baker with six exported baking passes. Each pass is constructed by
 * default and registered with the base class.
 */
using Godot;

namespace Welnevio;

[Tool][GlobalClass]
public partial class PBRBaker:_XX_MultiTextureBaker
{
    [Export] public AlbedoBakingPass albedoBakingPass = new AlbedoBakingPass();
    [Export] public NormalsBakingPass normalsBakingPass = new NormalsBakingPass();
    [Export] public ORMBakingPass ormBakingPass = new ORMBakingPass();
    [Export] public DepthBakingPass depthBakingPass = new DepthBakingPass();
    [Export] public UVBakingPass uvBakingPass = new UVBakingPass();
    [Export] public LitBakingPass litBakingPass = new LitBakingPass();

    protected override void _IntitializePasses()
    {
      _SetPasses( albedoBakingPass, normalsBakingPass, ormBakingPass, depthBakingPass, uvBakingPass, litBakingPass );

      // These three passes are switched off after registration. Albedo, normals and ORM keep
      // whatever isEnabled value they already carry.
      litBakingPass.isEnabled = false;
      depthBakingPass.isEnabled = false;
      uvBakingPass.isEnabled = false;
    }

}
