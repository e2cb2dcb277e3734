namespace Welnevio;

/// <summary>
/// A half-float RGBA buffer of the screen's internal size, remade when that size changes.
/// </summary>
public class CEG_BufferTexture:RGGraphProcessor
{
	public readonly CEG_TextureSlot texture = new CEG_TextureSlot();

	protected RDTexture _buffer;

	protected CEG_BufferTexture( RDGraph graph ):base( graph )
	{}

	public static CEG_BufferTexture ScreenSize( RDGraph graph )
	{
		return new CEG_BufferTexture( graph );
	}

	public override void Process()
	{
		_buffer = RDTexture.EnsureScreenSizeTexture( _buffer, context, true );

		if ( _buffer != null )
		{
			texture.SetTexture( _buffer.rid );
		}
	}
}
