/*
 * When triggered, runs a deferred pass that enables each node in enable, then disables each node
 * in disable.
 */
using Godot;


namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/SetNodeState.svg")]
public partial class SetNodeState : Action
{
	[Export] public Node[] enable = new Node[0];
	[Export] public Node[] disable = new Node[0];

	protected override void _OnTrigger()
	{
		// Runs SetStates at idle time rather than inside the trigger call.
		CallDeferred( nameof( SetStates ) );
	}

	void SetStates()
	{
		Arrays.ForEach( enable, (Node n)=> { NodeState.Enable( n ); } );
		Arrays.ForEach( disable, (Node n)=> { NodeState.Disable( n ); } );
	}

}
