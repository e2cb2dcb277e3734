namespace Welnevio;

/// <summary>
/// Averages a square kernel around each pixel. Constants: intensity, noise, kernelOffset, kernelRadius.
/// </summary>
public class RD_BoxBlur:CEG_ImageProcessor
{
	public static readonly string shaderPath = WelnevioCompositorEffect.Path( "RenderGraph/BoxBlur.glsl" );

	public RD_BoxBlur( RDGraph graph ):base( graph, shaderPath )
	{}
}
