using Godot;

namespace Welnevio;

/// <summary>
/// What a baking output holds; customType names it when type is Custom.
/// </summary>
[Tool]
[GlobalClass]
public partial class BakingTarget:Resource
{
	[Export] public BakingTargetType type;
	[Export] public string customType;
}
