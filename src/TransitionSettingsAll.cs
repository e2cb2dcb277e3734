using Godot;

namespace Welnevio;

/// <summary>
/// Transition settings of a whole style container; with transitionAllProperties every property
/// transitions, not only those with their own transition.
/// </summary>
[Tool]
[GlobalClass]
public partial class TransitionSettingsAll:TransitionSettings
{
    [Export] public bool transitionAllProperties = true;
}
