namespace Welnevio;

/// <summary>
/// Member keys for the AnimationManager, named after the Godot properties they animate.
/// </summary>
public static class AnimationMember
{
	public static readonly string Transform = "transform";
	public static readonly string VolumeDB = "volume_db";
}
