/*
 * On each trigger, passes the exported velocityScale to the base class's SetScaledVelocity.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/CCMoveAndSlide.svg")]

public partial class ProcessVelocity:CharacterControllerAction
{
    [Export]
	public float velocityScale = 0.1f;
	
	protected override void _OnTrigger()
	{
		SetScaledVelocity( velocityScale );
	}
}
