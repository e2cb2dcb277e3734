namespace Welnevio;

/// <summary>
/// Copies the input to the output.
/// </summary>
public class CEG_Copy:CEG_ImageProcessor
{
	public static readonly string shaderPath = WelnevioCompositorEffect.Path( "RenderGraph/Copy.glsl" );

	public CEG_Copy( RDGraph graph ):base( graph, shaderPath )
	{}
}
