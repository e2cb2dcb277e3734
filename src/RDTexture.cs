using Godot;

namespace Welnevio;

public class RDTexture:RDObject
{
	protected RDTextureFormat _format;

	public RDTexture( RDContext context, Rid rid, RDTextureFormat format ):base( context, rid )
	{
		_format = format;
	}

	public RDTextureFormat format => _format;
	public int width => (int) _format.Width;
	public int height => (int) _format.Height;
	public Image.Format imageFormat => RDTextureFormats.GetImageFormat( _format.Format );

	/// <summary>
	/// A 2D texture that compute shaders can read and write, that can be sampled, and whose data
	/// can be set and read back.
	/// </summary>
	public static RDTexture Create( RDContext context, Vector2I size, RenderingDevice.DataFormat format )
	{
		var textureFormat = new RDTextureFormat();
		textureFormat.Width = (uint) size.X;
		textureFormat.Height = (uint) size.Y;
		textureFormat.Format = format;
		textureFormat.UsageBits = RenderingDevice.TextureUsageBits.StorageBit
								| RenderingDevice.TextureUsageBits.SamplingBit
								| RenderingDevice.TextureUsageBits.CanUpdateBit
								| RenderingDevice.TextureUsageBits.CanCopyFromBit
								| RenderingDevice.TextureUsageBits.CanCopyToBit;

		var rid = context.renderingDevice.TextureCreate( textureFormat, new RDTextureView() );

		if ( ! rid.IsValid )
		{
			context.Error( "Couldn't create texture:", size, format );
			return null;
		}

		return new RDTexture( context, rid, textureFormat );
	}

	/// <summary>
	/// Returns the texture while it still has the context's internal size; otherwise makes a new
	/// half-float RGBA texture of that size, freeing the old one when cleanUp is set.
	/// </summary>
	public static RDTexture EnsureScreenSizeTexture( RDTexture texture, RDContext context, bool cleanUp )
	{
		var size = context.internalSize;

		if ( texture != null && texture.valid && texture.width == size.X && texture.height == size.Y )
		{
			return texture;
		}

		if ( texture != null && cleanUp )
		{
			context.Free( texture, "Screen size texture" );
		}

		return Create( context, size, RenderingDevice.DataFormat.R16G16B16A16Sfloat );
	}

	/// <summary>
	/// Fills the whole texture with one colour.
	/// </summary>
	public void SetData( Color color )
	{
		var image = Image.CreateEmpty( width, height, false, imageFormat );
		image.Fill( color );
		SetData( image.GetData() );
	}

	public void SetData( byte[] data )
	{
		context.renderingDevice.TextureUpdate( rid, 0, data );
	}

	public byte[] GetData()
	{
		return context.renderingDevice.TextureGetData( rid, 0 );
	}
}
