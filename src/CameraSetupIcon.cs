using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/VirtualCameraManager.svg")]
public partial class CameraSetupIcon:Node
{
	
}
