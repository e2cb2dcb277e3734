/*
 * Pairs a baked texture with a description of what it holds. IsType picks outputs by that
 * description, and the static factories build an output of one built-in type with a fresh target
 * and no texture set yet.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class BakingOutput:Resource
{
	[Export] public BakingTarget bakingTarget;
	[Export] public Texture2D bakedTexture;

	/// <summary>
	/// customType only counts for Custom targets.
	/// </summary>
	public bool IsType( BakingTargetType type, string customType = null )
	{
		if ( bakingTarget == null || bakingTarget.type != type )
		{
			return false;
		}

		// Custom targets also need equal names, so a call without customType matches only a target
		// whose name is null too.
		return type != BakingTargetType.Custom || bakingTarget.customType == customType;
	}

	static BakingOutput Create( BakingTargetType type )
	{
		var output = new BakingOutput();
		output.bakingTarget = new BakingTarget();
		output.bakingTarget.type = type;
		return output;
	}

	public static BakingOutput Albedo() => Create( BakingTargetType.Albedo );
	public static BakingOutput Normals() => Create( BakingTargetType.Normals );
	public static BakingOutput ORM() => Create( BakingTargetType.ORM );
	public static BakingOutput Depth() => Create( BakingTargetType.Depth );
	public static BakingOutput Lit() => Create( BakingTargetType.Lit );
	public static BakingOutput UV() => Create( BakingTargetType.UV );
}
