/*
 * Sets the global mouse mode to the exported value when triggered.
 */
using Godot;
using System;

namespace Welnevio
{
	[Tool, GlobalClass]	
	public partial class SetMouseMode : Action
	{
		[Export] public Input.MouseModeEnum mouseMode;

		protected override void _OnTrigger()
		{
			Input.MouseMode = mouseMode;
		}
	}
}
