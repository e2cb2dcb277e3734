using Godot;

namespace Welnevio;

/// <summary>
/// Brings its effects into the camera manager's WorldEnvironment. With a radius of 0 the volume
/// acts everywhere; otherwise its weight fades out over blendDistance once the camera is further
/// than radius from the volume.
/// </summary>
[Tool]
[GlobalClass]
public partial class PostProcessVolume:Node3D
{
	[Export] public PostProcessVolumeEffect[] effects = System.Array.Empty<PostProcessVolumeEffect>();

	[Export( PropertyHint.Range, "0,1" )]
	public float weight = 1.0f;

	[Export] public float radius = 0;
	[Export] public float blendDistance = 1.0f;

	public float currentWeight = 0;

	public void UpdateEffects( CameraManager manager )
	{
		if ( radius <= 0 || manager.camera == null )
		{
			currentWeight = radius <= 0 ? weight : 0;
			return;
		}

		var distance = manager.camera.GlobalPosition.DistanceTo( GlobalPosition );
		var outside = distance - radius;

		if ( outside <= 0 )
		{
			currentWeight = weight;
			return;
		}

		currentWeight = blendDistance <= 0 ? 0 : weight * Mathf.Clamp( 1.0f - outside / blendDistance, 0, 1 );
	}
}
