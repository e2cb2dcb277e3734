/*
 * Bakes a flat billboard from a front view and, unless a double-sided material is used, a back
 * view turned 180 degrees in yaw. Each view becomes a quad whose cut lines come from the exported
 * U and V subdividers. The quads are merged, shifted by the target pivot and assigned to the
 * multi-baker's output mesh.
 */
using Godot;



namespace Welnevio;

[Tool,GlobalClass]
public partial class Flat_Baker:_XX_MultiBakeModeBillboardBase
{
	[Export]
	public float 
	yawOffset

	= 0;

	[Export]
	public MeshAxisSubDivider 
	uSubDivisions,
	vSubDivisions;
		
	public override int GetNumViews()
	{
		// With a double-sided material one quad serves both sides, so only one view is baked.
		if ( !useDoubleSidedMaterial )
			return 2;

		return 1;
	}

	public override void CreateBakers()
	{
		var fov = multiBaker.GetCameraFOV();
		var distance = multiBaker.GetCameraDistance();

		var outputSize = multiBaker.GetOutputScale();
		var bakers = multiBaker.bakerCameras;

		var mb = this.multiBaker;

		bakers.ForEach( bk =>
		{
			var vs = bk.viewSettings;
			vs.fovDistance = Manual_BakingFDSettings.Create( fov, distance );
			vs.rotationMode = BakingViewSettings.RotationMode.Yaw_Pitch;
		});

		var mg = new MeshGeometry( true, true, false, false );
		var numViews = GetNumViews();
		var uva = TextureMerger.ComputeTextureAlignment( numViews );

		var yawOffset = this.yawOffset;

		for ( var i = 0; i < numViews; i++ )
		{
			var index = i;
			
			// Yaw steps by 180 degrees from the offset, so offset 30 gives views at 30 and 210.
			bakers[ index ].viewSettings.yaw = yawOffset + i * 180;
			bakers[ index ].viewSettings.pitch = 0;

			var uv = TextureMerger.GetUVRectangle( uva, index, true );
			var quadGeometry = new MeshGeometry( true, true, false, false );

			// The subdividers receive a transform with the quad's rotation and the output size as
			// uniform scale.
			var quadTransform = Math3D.TRS( Vector3.Zero, bakers[ index ].viewSettings.bakingRotation, Vector3.One * outputSize );

			var sdUs =  MeshAxisSubDivider.GetSubDivisionsU( uSubDivisions, quadTransform );
			var sdVs =  MeshAxisSubDivider.GetSubDivisionsV( vSubDivisions, quadTransform );

			quadGeometry.AddQuadWithCustomDivisions(
				bakers[ index ].viewSettings.bakingRotation,
				outputSize,
				uv.min,
				uv.max,
				sdUs,
				sdVs
				);


			mg.Add( quadGeometry );
		}	

		mg.ApplyTranslation( -mb.targetPivot );

		mb.X_outputMesh.Mesh = mg.GenerateMesh();
	}
}
