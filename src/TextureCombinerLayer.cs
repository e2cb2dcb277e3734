using System.Threading.Tasks;

using Godot;

namespace Welnevio;

/// <summary>
/// A layer of a texture combination. Process fills the processing rectangle's output.
/// </summary>
[Tool]
[GlobalClass]
public abstract partial class TextureCombinerLayer:Resource
{
	public abstract Task Process( TextureCombinerProcessingRect processingRect );
}
