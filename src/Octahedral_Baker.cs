/*
 * Sets up an octahedral impostor bake, where each camera looks from one cell of a square grid
 * mapped onto a hemisphere or a sphere. CreateBakers gives every camera in the multiBaker the
 * shared field of view and distance. It then places one camera per grid cell and replaces the
 * output mesh with a scaled quad. CreateMaterial puts the impostor shader material on that mesh,
 * and AssignMaterial later fills its texture parameters from the baking passes, so it must run
 * after CreateMaterial.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Octahedral_Baker:_XX_MultiBakeMode
{
    public static readonly string octahedralShader = "res://addons/welnevio_action_library/External/Imposter/materials/shaders/ImpostorShader.gdshader";
    /// <summary>
    /// Number of cells per grid edge; the bake uses this value squared as the view count, so 4
    /// gives 16 views.
    /// </summary>
    [Export] public int octahedralSides = 4;
    [Export] public bool octahedralFullSphere = false;

    public override int GetNumViews()
    {
        return this.octahedralSides * this.octahedralSides;
    }

    public override void CreateMaterial( List<_XX_BakingPass> passes )
    {
        var mBaker = this.multiBaker;
        var shader = ResourceLoader.Load( octahedralShader, cacheMode: ResourceLoader.CacheMode.Reuse ) as Shader;
        var shaderMaterial = new ShaderMaterial();
        shaderMaterial.Shader = shader;
        shaderMaterial.SetShaderParameter( "isFullSphere", octahedralFullSphere );
        // The shader receives the frame grid as a vector, for example (4, 4) for four sides.
        shaderMaterial.SetShaderParameter( "imposterFrames", Vector2.One * octahedralSides );
        MaterialSurfaceContainer.SetMaterialInSlot( mBaker.X_outputMesh, MaterialSlot.MeshSurface, shaderMaterial );
    }

    public override void AssignMaterial( List<_XX_BakingPass> passes )
    {
        var mesh = this.multiBaker.X_outputMesh;
        var shaderMaterial = MaterialSurfaceContainer.GetMaterialInSlot<ShaderMaterial>( mesh, MaterialSlot.MeshSurface );

        // Finding no ShaderMaterial in the slot means CreateMaterial has not put one there, so the
        // textures are left unset.
        if ( shaderMaterial == null )
        {
            RJLog.Log( "Not the right material on mesh!" );
            return;
        }

        shaderMaterial.SetShaderParameter( "imposterTextureAlbedo", _XX_BakingPass.Get( passes, BakingTargetType.Albedo, BakingTargetType.Lit ) );
        shaderMaterial.SetShaderParameter( "imposterTextureNormal", _XX_BakingPass.Get( passes, BakingTargetType.Normals ) );
        shaderMaterial.SetShaderParameter( "imposterTextureOrm", _XX_BakingPass.Get( passes, BakingTargetType.ORM ) );
        shaderMaterial.SetShaderParameter( "imposterTextureDepth", _XX_BakingPass.Get( passes, BakingTargetType.Depth ) );
    }

    public override void CreateBakers()
    {
        var cameraFov = this.multiBaker.GetCameraFOV();
        var cameraDistance = this.multiBaker.GetCameraDistance();
        var outputScale = this.multiBaker.GetOutputScale();
        var bakerCameras = this.multiBaker.bakerCameras;
        var mBaker = this.multiBaker;
        // Each camera gets the same FOV and distance, and rotation by quaternion, before its own
        // rotation is set below.
        bakerCameras.ForEach
        (
            ( bk ) =>
            {
                bk.viewSettings.fovDistance = Manual_BakingFDSettings.Create( cameraFov, cameraDistance );
                bk.viewSettings.rotationMode = BakingViewSettings.RotationMode.Quaternion;
            }
        );

        // Texture alignment is computed from the number of views, which here is sides times sides.
        TextureMerger.ComputeTextureAlignment( this.GetNumViews() );

        // Spreads grid indices 0 to sides-1 evenly over 0 to 1; with 4 sides the step is 1/3,
        // giving 0, 1/3, 2/3 and 1.
        var sidesFraction = 1.0f / (this.octahedralSides - 1);

        int index = 0;

        for ( int y = 0; y < this.octahedralSides; y++ )
        {
            for ( int x = 0; x < this.octahedralSides; x++ )
            {
                var uvx = x;
                // The row is flipped so that grid row 0 maps to uv.y = 1.
                var uvy = octahedralSides - 1 - y;
                var cameraVector = OctahedralMapping.Map
                (
                    new Vector2( uvx * sidesFraction, uvy * sidesFraction ),
                    octahedralFullSphere
                );

                // The cameras are indexed row by row as y * sides + x, so bakerCameras needs at
                // least sides squared entries.
                var rotationSettings = bakerCameras[index].viewSettings;

                Quaternion cameraQuaternion = Welnevio.Math3D.LookRotation( cameraVector, true );

                cameraQuaternion = cameraQuaternion.Normalized();

                // The stored rotation is the inverse of the normalized look rotation toward the
                // mapped direction.
                rotationSettings.rotationQuaternion = cameraQuaternion.Inverse() ;

                index ++;
            }
        }

        mBaker.X_outputMesh.Mesh = new QuadMesh();
        var meshScale = 0.75f;
        // The quad is scaled by outputScale divided by cameraZoom, times 0.75; for example, scale
        // 2 with zoom 1 gives 1.5.
        mBaker.X_outputMesh.Scale = Vector3.One * outputScale / mBaker.cameraZoom * meshScale;
    }
}
