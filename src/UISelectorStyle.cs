/*
 * Pairs a UISelector with a UIStyle as one exported resource.
 */
using Godot;

namespace Welnevio;

[GlobalClass][Tool]
public partial class UISelectorStyle:Resource
{
    [Export] public UISelector selector;
    [Export] public UIStyle style;
}
