using Godot;

namespace Welnevio;

/// <summary>
/// A sampler made by RDContext.Sampler; passing it when assigning a texture binds that texture as
/// a sampled texture instead of a storage image.
/// </summary>
public class RDSampler:RDObject
{
	public RDSampler( RDContext context, Rid rid ):base( context, rid )
	{}
}
