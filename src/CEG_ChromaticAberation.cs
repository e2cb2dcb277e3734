namespace Welnevio;

/// <summary>
/// Samples red, green and blue at shifted positions. Constants: rShift, gShift, bShift (vec2), intensity, shiftAll, unshiftCenter.
/// </summary>
public class CEG_ChromaticAberation:CEG_ImageProcessor
{
	public static readonly string shaderPath = WelnevioCompositorEffect.Path( "RenderGraph/ChromaticAberation.glsl" );

	public CEG_ChromaticAberation( RDGraph graph ):base( graph, shaderPath )
	{}
}
