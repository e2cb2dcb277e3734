namespace Welnevio;

/// <summary>
/// Gives the screen colour of the view being processed.
/// </summary>
public class CEG_ScreenColorTexure:RGGraphProcessor
{
	public readonly CEG_TextureSlot texture = new CEG_TextureSlot();

	public CEG_ScreenColorTexure( RDGraph graph ):base( graph )
	{}

	public override void Process()
	{
		texture.SetTexture( context.sceneBuffers.GetColorLayer( (uint) context.view ) );
	}
}
