/*
 * Kinds of baked output; Custom ones are told apart by a name.
 */
namespace Welnevio;

public enum BakingTargetType
{
	Albedo,
	Normals,
	ORM,
	Depth,
	Lit,
	UV,
	Custom
}
