using Godot;

namespace Welnevio;

/// <summary>
/// One view of a MultiBaker: a SubViewport with transparent background and a camera placed by the
/// view settings around the origin of the baking world, where the target's centre is.
/// </summary>
[Tool]
[GlobalClass]
public partial class BakerCamera:Node3D
{
	[Export] public BakingViewSettings viewSettings = new BakingViewSettings();

	[ExportGroup( "Read Only" )]
	[Export] public SubViewport X_viewport;
	[Export] public Camera3D X_camera;

	public void CreateViewport( Vector2I size )
	{
		if ( X_viewport == null )
		{
			X_viewport = Nodes.CreateChild<SubViewport>( this, "Baker Viewport" );
			X_camera = Nodes.CreateChild<Camera3D>( X_viewport, "Baker Camera" );
		}

		X_viewport.Size = size;
		X_viewport.TransparentBg = true;
		X_viewport.RenderTargetUpdateMode = SubViewport.UpdateMode.Always;
		X_camera.Current = true;
	}

	/// <summary>
	/// Views whose settings have no FOV/distance use the baker's. Near and far enclose the target.
	/// </summary>
	public void UpdateCamera( MultiBaker baker )
	{
		var targetSize = baker.targetSize;
		var fovDistance = viewSettings.fovDistance == null ?
						  new Vector2( baker.GetCameraFOV(), baker.GetCameraDistance() ) :
						  viewSettings.fovDistance.ComputeFOVDistance( targetSize );
		var fov = fovDistance.X;
		var distance = fovDistance.Y;
		var rotation = viewSettings.bakingRotation;

		X_camera.Projection = Camera3D.ProjectionType.Perspective;
		X_camera.Fov = fov;
		X_camera.Near = Mathf.Max( 0.01f, distance - targetSize );
		X_camera.Far = distance + targetSize;
		X_camera.Transform = new Transform3D( new Basis( rotation ), rotation * Vector3.Back * distance );
	}
}
