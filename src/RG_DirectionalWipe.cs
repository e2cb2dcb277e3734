namespace Welnevio;

/// <summary>
/// Blends the screen toward the wipe colour behind a moving straight edge. Constants: colour, blend weights (replace, add, multiply, colorize), angle, fade, single (0) or double (1).
/// </summary>
public class RG_DirectionalWipe:CEG_ImageProcessor
{
	public static readonly string shaderPath = WelnevioCompositorEffect.Path( "RenderGraph/DirectionalWipe.glsl" );

	public RG_DirectionalWipe( RDGraph graph ):base( graph, shaderPath )
	{}
}
