/*
 * Resource giving a width value for a pair of kerning group ids, before and after.
 */
using Godot;

namespace Welnevio;

[GlobalClass,Tool]
public partial class FontKerningPair:Resource
{	
	[Export]
	public int kerningGroupBefore;

	[Export]
	public int kerningGroupAfter;

	[Export]
	public float kerningWidth;
}
