using Godot;

namespace Welnevio;

/// <summary>
/// Root node of an app built by AppPreset; the managers, camera setup and world environment are
/// created under it.
/// </summary>
[Tool]
[GlobalClass][Icon("res://addons/welnevio_action_library/Icons/App.svg")]
public partial class App:Node
{
}
