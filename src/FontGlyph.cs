/*
 * Resource describing one glyph: the characters it covers, a scene reference for its mesh, its
 * width and a kerning group id.
 */
using Godot;

namespace Welnevio;

[GlobalClass,Tool]
public partial class FontGlyph:Resource
{
	[Export]
	public string characters = "";

	[Export]
	public SceneReference glyphMesh;

	[Export]
	public float width = 0.0f;

	[Export]
	public int kerningGroup = 0;
}
