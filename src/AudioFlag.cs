using Godot;

namespace Welnevio;

/// <summary>
/// Identifies a group of sounds for AudioManager's overdrive prevention: sounds sharing a flag
/// are kept apart by a minimum duration.
/// </summary>
[Tool]
[GlobalClass]
public partial class AudioFlag:Resource
{
}
