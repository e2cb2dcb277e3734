/*
 * Applies the configuration to the target through NodeState.Configure, deferred until idle time
 * after a trigger.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/SetNodeState.svg")]
public partial class SetNodeStateSpecific:Action
{
	[Export] public Node target;
	[Export] public NodeStateConfiguration configuration;

	protected override void _OnTrigger()
	{
		// If the method is renamed, this still compiles through the SetNodeState class name, so
		// update it too.
		CallDeferred( nameof( SetNodeState ) );
	}

	void SetNodeState()
	{
		NodeState.Configure( target, configuration );
	}
}
