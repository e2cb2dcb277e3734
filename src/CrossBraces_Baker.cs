/*
 * Sets up the multi-baker's cameras and builds the billboard mesh that its baked views are mapped
 * onto. GetNumViews gives one view for each enabled top or bottom cap plus two for each cross
 * angle. CreateBakers walks the same views in a fixed order: top, bottom, then the angle pairs.
 * For each view it takes the next camera, sets its yaw and pitch, and takes the matching atlas
 * tile as UVs. It places a quad, or several parallel brace quads, with that camera's rotation.
 * Everything is merged into one mesh, shifted by the target pivot and written to the output mesh
 * instance.
 */
using Godot;


namespace Welnevio;

[Tool, GlobalClass]
public partial class CrossBraces_Baker : _XX_MultiBakeModeBillboardBase
{
    [Export]
    public int crossAngles = 2;

    [Export]
    public int crossBraces = 3;
    
    [Export]
    public float crossSpreadDistance = 1;

    [Export]
    public float crossAngleOffset = 0;

    [Export]
    public bool crossTop = false;

    [Export]
    public bool crossBottom = false;


    /// <summary>
    /// Example: crossAngles 2 with only crossTop set gives 2*2+1 = 5 views. CreateBakers indexes
    /// the cameras and atlas tiles with this count, so the two must agree.
    /// </summary>
    public override int GetNumViews()
    {
        var total = crossAngles * 2;

        if ( crossBottom )
        {
            total++;
        }

        if ( crossTop )
        {
            total++;
        }

        return total;
    }

    public override void CreateBakers()
    {
        // All cameras share this FOV and distance. Only their yaw and pitch differ per view, and
        // those are set below.
        var fov = multiBaker.GetCameraFOV();
        var distance = multiBaker.GetCameraDistance();
        var outputScale = multiBaker.GetOutputScale();

        RJLog.Log("outputScale", outputScale);

        multiBaker.bakerCameras.ForEach
        (
            ( bk )=>
            {
                var viewSettings = bk.viewSettings;

                viewSettings.fovDistance = Manual_BakingFDSettings.Create( fov, distance );

                viewSettings.rotationMode = BakingViewSettings.RotationMode.Yaw_Pitch;
            }
        );

        // viewIndex advances once per view and picks both the camera and its atlas tile. The
        // camera list needs at least GetNumViews entries.
        var viewIndex = 0;
        
        
        var combinedMesh = new MeshGeometry( true, true, false, false );

        var cameraBaker = multiBaker.bakerCameras;
        var numViews = GetNumViews();

        // The atlas layout depends only on the view count. GetUVRectangle maps each viewIndex to
        // its own tile within it.
        var alignment = TextureMerger.ComputeTextureAlignment( numViews );


        if ( crossTop  )
        {
            
            var topCameraBaker = cameraBaker[ viewIndex ];
            
            topCameraBaker.viewSettings.yaw = 0 + crossAngleOffset;
            // A pitch of 90 looks straight down. The cap quad takes the camera's rotation, so it
            // lies flat.
            topCameraBaker.viewSettings.pitch = 90;

            var uv = TextureMerger.GetUVRectangle
            (
                alignment,
                viewIndex,
                true
            );

            var topMesh = new MeshGeometry( true, true, false, false );

            topMesh.AddQuad
            (
                topCameraBaker.viewSettings.bakingRotation,
                outputScale,
                uv.min, uv.max
            );

            combinedMesh.Add( topMesh );

            viewIndex ++;
        }

        if ( crossBottom  )
        {
            var bottomCameraBaker = cameraBaker[ viewIndex ];
            
            bottomCameraBaker.viewSettings.yaw = 0 + crossAngleOffset;
            bottomCameraBaker.viewSettings.pitch = -90;

            var uv = TextureMerger.GetUVRectangle
            (
                alignment,
                viewIndex,
                true
            );

            var bottomMesh = new MeshGeometry( true, true, false, false );

            bottomMesh.AddQuad
            (
                bottomCameraBaker.viewSettings.bakingRotation,
                outputScale,
                uv.min,
                uv.max
            );

            combinedMesh.Add( bottomMesh );

            viewIndex++;
        }


        for ( var angleIndex = 0; angleIndex < crossAngles; angleIndex ++ )
        {
            for ( var i = 0; i < 2; i ++ )
            {
                // This spreads the angles over a half circle, and the second view of each pair
                // covers the opposite side. Example: crossAngles 2 gives reference angles 0 and
                // 90, so the yaws are 0, 180, 90 and 270, each plus crossAngleOffset.
                var referenceAngle = (180f * angleIndex) / crossAngles; // half circle / number of crosses

                var xCameraBaker = cameraBaker[viewIndex];

                xCameraBaker.viewSettings.yaw = i == 0 ? referenceAngle : MathX.Repeat( referenceAngle + 180, 360 );
                
                xCameraBaker.viewSettings.yaw += crossAngleOffset;
                xCameraBaker.viewSettings.pitch = 0;

                var uv = TextureMerger.GetUVRectangle
                (
                    alignment,
                    viewIndex,
                    true
                );

                var rectMesh = new MeshGeometry( true, true, false, false );

                rectMesh.AddQuad
                (
                    xCameraBaker.viewSettings.bakingRotation,
                    outputScale,
                    uv.min,
                    uv.max
                );

                // With more than one brace, copies of the quad are laid out along the camera's
                // forward axis. With crossBraces 0 or 1, a single unshifted quad is added.
                if ( crossBraces > 1 )
                {
                    // b1 and b2 sit half the spread in front of and behind the centre, so the
                    // braces span crossSpreadDistance in total.
                    var b1 = xCameraBaker.viewSettings.bakingRotation * Vector3.Forward * crossSpreadDistance * 0.5f;
                    var b2 = -b1;

                    for ( int braceIndex = 0 ; braceIndex < crossBraces; braceIndex ++ )
                    {
                        var rectMeshBrace = rectMesh.Clone();

                        // f runs from 0 to 1 over the braces. Example: crossBraces 3 and spread 1
                        // give f = 0, 0.5 and 1, which means offsets of +0.5, 0 and -0.5 along the
                        // forward axis.
                        var f = braceIndex / (float)(crossBraces - 1 );

                        var offset =  b1.Lerp( b2, f );

                        rectMeshBrace.ApplyTranslation( offset );

                        combinedMesh.Add( rectMeshBrace );
                    }

                }
                else
                {
                    combinedMesh.Add( rectMesh );    
                }   

                viewIndex ++;
            }
        }        

        // Shifting by the negative pivot puts the target pivot at the mesh origin.
        combinedMesh.ApplyTranslation( -multiBaker.targetPivot );
        
        multiBaker.X_outputMesh.Mesh = combinedMesh.GenerateMesh( Mesh.PrimitiveType.Triangles );
    }
}
