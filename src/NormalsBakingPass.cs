/*
 * Bakes a normals texture. Each Node3D's material is swapped for a ShaderMaterial running the
 * normal_baker shader, fed from the original's normal, albedo, alpha and UV settings. After one
 * frame renders, a dilated capture is stored in the Normals target. Replacements are shared per
 * original material within one SetNormalMaterial call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;


using Godot;

namespace Welnevio;

[Tool][GlobalClass]
public partial class NormalsBakingPass:_XX_BakingPass
{
  /// <summary>
  /// This shader is shared by all instances, and shader.Get() is called for each new replacement
  /// material.
  /// </summary>
  public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/External/Imposter/materials/normal_baker.gdshader" );

  public NormalsBakingPass()
  {
  }

  protected override void CreateBakingOutputs()
  {
    bakingOutputs = new BakingOutput[]
    {
      BakingOutput.Normals()
    };
  }

  protected override bool KeepsOriginalState(){ return false; }
  protected override bool KeepsCompositors(){ return true; }

  protected override async Task _Bake()
  {
    Clear( BakingTargetType.Normals );


    SetNormalMaterial();

    await Nodes.RequestNextFrame( multiBaker );

    var normalTexture = await GrabDilatedTexture( false, false, true );
    Set( BakingTargetType.Normals, normalTexture );
  }

  public void SetNormalMaterial()
  {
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

    if (m==null)
    {
      return;
    }

    if (!materials.ContainsKey( m ))
    {
      var sm = new ShaderMaterial();
      sm.Shader = shader.Get();
      // This parameter is set for every replacement. A material that is not a StandardMaterial3D
      // gets only this parameter, leaving the others at the shader's defaults.
      sm.SetShaderParameter("use_alpha_texture", true);

      if ( m is StandardMaterial3D stdMaterial )
      {
        // This is false when the source has no normal map. For example, a flat-coloured
        // StandardMaterial3D bakes with use_normalmap off and a null normal_texture.
        sm.SetShaderParameter("use_normalmap", stdMaterial.NormalTexture != null );
        sm.SetShaderParameter("normal_texture", stdMaterial.NormalTexture );
        sm.SetShaderParameter("normal_scale", stdMaterial.NormalScale );

        sm.SetShaderParameter("albedo_texture", stdMaterial.AlbedoTexture );
        sm.SetShaderParameter("albedo_color", stdMaterial.AlbedoColor );
        sm.SetShaderParameter("alpha_scissor_threshold", stdMaterial.AlphaScissorThreshold );
        sm.SetShaderParameter("uv1_scale", stdMaterial.Uv1Scale);
        sm.SetShaderParameter("uv1_offset", stdMaterial.Uv1Offset );

        sm.SetShaderParameter("uncompressNormalMap", false);
        sm.SetShaderParameter("useCustomNormals", true);
      }

      materials[m] = sm;
    }

    Materials.Set( n,materials[m], 0);

  }}
