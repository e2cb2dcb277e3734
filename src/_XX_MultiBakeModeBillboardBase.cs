/*
 * Builds a StandardMaterial3D on the bake output mesh and later feeds it the baked textures.
 * CreateMaterial sets the shading, alpha-scissor transparency and culling from the passes and the
 * exported flag. AssignMaterial reads that same material back from the mesh slot and binds the
 * albedo, normal and ORM textures. It must run after CreateMaterial.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class _XX_MultiBakeModeBillboardBase:_XX_MultiBakeMode
{
   [Export] public bool useDoubleSidedMaterial = false;
   
   public override void CreateMaterial( List<_XX_BakingPass> passes )
   {
      // The material counts as having albedo when any pass contains an Albedo output.
      var hasAlbedo = passes.Find( p => p.ContainsBakingOutput( BakingTargetType.Albedo ) ) != null;
      var mBaker = this.multiBaker;
      var material = new StandardMaterial3D();
      
      // With albedo the material is shaded per pixel and uses normal maps; otherwise it is
      // unshaded and normal maps stay off.
      material.ShadingMode = hasAlbedo ? BaseMaterial3D.ShadingModeEnum.PerPixel : BaseMaterial3D.ShadingModeEnum.Unshaded;
      material.Transparency = BaseMaterial3D.TransparencyEnum.AlphaScissor;
      // Pixels with alpha below 0.01 are discarded, and alpha-to-coverage smooths the cut edges.
      material.AlphaScissorThreshold = 0.01f;
      material.AlphaAntialiasingMode = BaseMaterial3D.AlphaAntiAliasing.AlphaToCoverageAndToOne;
      material.AlphaAntialiasingEdge = 0.95f;
      material.NormalEnabled = hasAlbedo;

      // A double-sided material turns off face culling, so the quad also shows from behind.
      if (useDoubleSidedMaterial)
      {
         material.CullMode = BaseMaterial3D.CullModeEnum.Disabled;
      }

      MaterialSurfaceContainer.SetMaterialInSlot( mBaker.X_outputMesh, MaterialSlot.MeshSurface, material );
   }

   public override void AssignMaterial( List<_XX_BakingPass> passes )
   {       
      var mesh = this.multiBaker.X_outputMesh;
      // There is no null check here, so the slot must already hold the StandardMaterial3D that
      // CreateMaterial placed.
      var billboardMaterial = MaterialSurfaceContainer.GetMaterialInSlot<StandardMaterial3D>( mesh, MaterialSlot.MeshSurface );
      
      billboardMaterial.AlbedoTexture = _XX_BakingPass.Get( passes, BakingTargetType.Albedo, BakingTargetType.Lit );
      billboardMaterial.NormalTexture = _XX_BakingPass.Get( passes, BakingTargetType.Normals );
      // One ORM texture feeds three properties, each reading its own channel set below.
      billboardMaterial.AOTexture = _XX_BakingPass.Get( passes, BakingTargetType.ORM );
      billboardMaterial.RoughnessTexture = _XX_BakingPass.Get( passes, BakingTargetType.ORM );
      billboardMaterial.MetallicTexture = _XX_BakingPass.Get( passes, BakingTargetType.ORM );
      
      billboardMaterial.AOEnabled = true;
      billboardMaterial.AOLightAffect = 1.0f;
      // The channels follow ORM packing: red is occlusion, green is roughness and blue is
      // metallic.
      billboardMaterial.AOTextureChannel = BaseMaterial3D.TextureChannel.Red;
      billboardMaterial.RoughnessTextureChannel = BaseMaterial3D.TextureChannel.Green;
      billboardMaterial.MetallicTextureChannel = BaseMaterial3D.TextureChannel.Blue;
      billboardMaterial.MetallicSpecular = 0.0f;
      billboardMaterial.TextureFilter = BaseMaterial3D.TextureFilterEnum.LinearWithMipmapsAnisotropic;
   }
}
