namespace Welnevio;

/// <summary>
/// Blends the screen toward the wipe colour through a noise mask. Constants: colour, blend weights (replace, add, multiply, colorize), amount, frequency, offset x, offset y.
/// </summary>
public class RG_NoiseWipe:CEG_ImageProcessor
{
	public static readonly string shaderPath = WelnevioCompositorEffect.Path( "RenderGraph/NoiseWipe.glsl" );

	public RG_NoiseWipe( RDGraph graph ):base( graph, shaderPath )
	{}
}
