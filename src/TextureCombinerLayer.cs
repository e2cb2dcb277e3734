using System.Threading.Tasks;

using Godot;

namespace Welnevio;

/// <summary>
/// A layer of a texture combination. Process fills the processing rectangle's output; the base
/// layer copies nothing and leaves the output as it is.
/// </summary>
[Tool]
[GlobalClass]
public partial class TextureCombinerLayer:Resource
{
	public virtual Task Process( TextureCombinerProcessingRect processingRect )
	{
		return Task.CompletedTask;
	}
}
