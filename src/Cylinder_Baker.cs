/*
 * Bakes a billboard-style cylinder from one camera view per side around the vertical axis, plus
 * optional views from straight above and below. Each view gets a textured quad, and all quads are
 * merged into one output mesh. GetNumViews sets how many views and atlas cells are expected.
 * CreateBakers sets up the cameras in a fixed order (top, bottom, sides), using one running index
 * for both the camera and its UV rectangle. The merged geometry is shifted by the target pivot and
 * assigned to the multi-baker's output mesh.
 */
using Godot;
using System;

namespace Welnevio;

[Tool,GlobalClass]
public partial class Cylinder_Baker:_XX_MultiBakeModeBillboardBase
{
	[Export]
	public int cylinderSides = 4;

	[Export]
	public bool createBackFacesForSides = false;

	[Export]
	public bool cylinderTop = false;

	[Export]
	public bool createBackFacesForTop = false;

	[Export]
	public bool cylinderBottom = false;

	[Export]
	public bool createBackFacesForBottom = false;

	[Export( PropertyHint.Range, "-1,1" )]
	public float cylinderSideOffset = 0;

	[Export( PropertyHint.Range, "-1,1" )]
	public float cylinderTopOffset = 0;

	[Export( PropertyHint.Range, "-1,1" )]
	public float cylinderBottomOffset = 0;


	/// <summary>
	/// The count is the sides plus one for each enabled cap, so 4 sides with both caps gives 6
	/// views.
	/// </summary>
	public override int GetNumViews()
	{
		int n = cylinderSides;

		if ( cylinderBottom )
			n += 1;

		if ( cylinderTop )
			n += 1;

		return n;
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

		var n = 0;

		var mg = new MeshGeometry( true, true, false, false );
		// The atlas layout comes from the full view count, so n below must step through the
		// cameras in the same order the views are counted.
		var uva = TextureMerger.ComputeTextureAlignment( GetNumViews() );

		if ( cylinderTop )
		{
			bakers[ n ].viewSettings.yaw = 0;
			// Pitch 90 views the target from above, and when enabled this view takes atlas cell 0.
			bakers[ n ].viewSettings.pitch = 90;

			var uv = TextureMerger.GetUVRectangle( uva, n, true );

			var quadGeometry = new MeshGeometry( true, true, false, false );

			quadGeometry.AddQuad( bakers[ n ].viewSettings.bakingRotation, outputSize, uv.min, uv.max );

			if ( cylinderTopOffset != 0 )
			{
				// The offset is scaled by half the output size, so offset 1 with output size 2
				// raises the cap by 1 unit.
				var moveVector = Vector3.Up * cylinderTopOffset * outputSize * 0.5f;

				quadGeometry.ApplyTranslation( moveVector );
			}

			mg.Add( quadGeometry );

			if ( createBackFacesForTop )
			{
				// The same quad is added a second time after its normals are flipped.
				quadGeometry.FlipNormalDirection();
				mg.Add( quadGeometry );
			}

			n++;
		}

		if ( cylinderBottom )
		{
			bakers[ n ].viewSettings.yaw = 0;
			bakers[ n ].viewSettings.pitch = -90;

			var uv = TextureMerger.GetUVRectangle( uva, n, true );
			var quadGeometry = new MeshGeometry( true, true, false, false );

			quadGeometry.AddQuad( bakers[ n ].viewSettings.bakingRotation, outputSize, uv.min, uv.max );

			if ( cylinderBottomOffset != 0 )
			{
				var moveVector = Vector3.Down  * cylinderBottomOffset * outputSize * 0.5f;

				quadGeometry.ApplyTranslation( moveVector );
			}

			mg.Add( quadGeometry );

			if ( createBackFacesForBottom )
			{
				quadGeometry.FlipNormalDirection();
				mg.Add( quadGeometry );
			}

			n++;
		}

		for (var i = 0; i < this.cylinderSides; i++ )
		{
			// Sides are spaced evenly in yaw, so 4 sides give 0, 90, 180 and 270 degrees.
			var yaw = 360f * i /( cylinderSides );
			bakers[ n ].viewSettings.yaw = yaw;
			bakers[ n ].viewSettings.pitch = 0;

			var uv = TextureMerger.GetUVRectangle( uva, n, true );
			var quadGeometry = new MeshGeometry( true, true, false, false );


			quadGeometry.AddQuad( bakers[ n ].viewSettings.bakingRotation, outputSize, uv.min, uv.max );
			
			if ( cylinderSideOffset != 0 )
			{
				// Moves the side quad along its view's rotated forward axis, scaled by minus half
				// the output size.
				var moveVector = bakers[ n ].viewSettings.bakingRotation * Vector3.Forward * cylinderSideOffset * outputSize * -0.5f;

				quadGeometry.ApplyTranslation( moveVector );
			}

			mg.Add( quadGeometry );

			if ( createBackFacesForSides )
			{
				quadGeometry.FlipNormalDirection();
				mg.Add( quadGeometry );
			}

			n++;
		}

		// Shifts all quads so that the target pivot becomes the mesh origin.
		mg.ApplyTranslation( -mb.targetPivot );

		mb.X_outputMesh.Mesh = mg.GenerateMesh();
	}
}
