using Godot;

namespace Welnevio;

/// <summary>
/// A setting a PostProcessVolume brings into the WorldEnvironment. Effects of one type from all
/// volumes are blended by their processor in CameraManager.
/// </summary>
[Tool]
[GlobalClass]
public partial class PostProcessVolumeEffect:Resource
{
	/// <summary>
	/// Moves the environment's settings toward this effect's values by amount (1 sets them).
	/// Effects without environment settings of their own leave it unchanged.
	/// </summary>
	public virtual void Apply( WorldEnvironment environment, float amount ){}
}
