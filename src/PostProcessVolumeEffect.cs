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

	/// <summary>
	/// Whether Apply turns the setting on: true for a volume's effect; the environment's own state
	/// in an effect filled by TakeFrom.
	/// </summary>
	public bool enabled = true;

	/// <summary>
	/// Fills this effect with the environment's current settings, so that applying it by 1 restores
	/// them.
	/// </summary>
	public virtual void TakeFrom( WorldEnvironment environment ){}
}
