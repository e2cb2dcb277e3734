/*
 * Pairs one selector flag with a tri-state value as an extra UISelector condition.
 */
using Godot;

namespace Welnevio;

[GlobalClass][Tool]
public partial class UISelectorFlagEntry:SelectorFlag
{
    [Export] public UISelectorFlag selectorFlag;
    [Export] public UISelector.Value value;
}
