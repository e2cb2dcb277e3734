namespace Welnevio;

/// <summary>
/// Gives pixels under the alpha threshold the colour of the nearest pixel above it, keeping their
/// alpha. Input and output are 8-bit RGBA storage images; no push constants.
/// </summary>
public class CEG_AlphaColorDilation:CEG_ImageProcessor
{
	public static readonly string shaderPath = WelnevioCompositorEffect.Path( "RenderGraph/AlphaColorDilation.glsl" );

	public CEG_AlphaColorDilation( RDGraph graph ):base( graph, shaderPath )
	{}
}
