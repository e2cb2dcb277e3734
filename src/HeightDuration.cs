/*
 * Godot resource that stores an editable height and duration, defaulting to 1 and 0.5.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/CCJump.svg")]
public partial class HeightDuration:Resource
{
	[Export]public float height = 1;
	[Export]public float duration = 0.5f;
}
