using Godot;

namespace Welnevio;

/// <summary>
/// A texture input or output of a graph node. A slot either holds a texture itself (set by the
/// texture nodes while processing) or is connected to another slot and gives that one's texture.
/// </summary>
public class CEG_TextureSlot
{
	protected Rid _texture;
	protected CEG_TextureSlot _source;

	public void Connect( CEG_TextureSlot source )
	{
		_source = source;
	}

	public void SetTexture( Rid texture )
	{
		_texture = texture;
	}

	public Rid GetTexture()
	{
		return _source != null ? _source.GetTexture() : _texture;
	}
}
