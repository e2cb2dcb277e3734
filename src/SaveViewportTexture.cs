/*
 * When the action triggers, writes the viewport's current texture to path at the given quality.
 */
using System;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class SaveViewportTexture:Action
{
	[Export]
	public SubViewport viewport;

	[Export]
	public string path = "";

	[Export]
	public float quality = 1;

	protected override void _OnTrigger()
	{
		Textures.Save( viewport.GetTexture(), path, quality );
	}
}
