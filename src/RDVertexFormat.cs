using System.Collections.Generic;

using Godot;

namespace Welnevio;

public class RDVertexFormat
{
	long _id;
	public long id => _id;

	public RDVertexFormat( long id )
	{
		_id = id;
	}

	public static RDVertexFormat Create( RDContext context, List<RDVertexAttribute> attributes )
	{
		return new RDVertexFormat( context.renderingDevice.VertexFormatCreate( Lists.ToGodotArray( attributes ) ) );
	}
}
