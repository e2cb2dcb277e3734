/*
 * Holds a framebuffer format id created from a list of attachment formats. It is not an RDObject,
 * so it is not added to the context's cleanup list.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

public class RDFrameBufferFormat
{
	RDContext _context;
	long _id;
	public long id => _id;

	public RDFrameBufferFormat( RDContext context, long id )
	{
		_context = context;
		_id = id;
	}

	public static RDFrameBufferFormat Create( RDContext context, List<RDAttachmentFormat> formats, int viewCount = 1 )
	{
		var ga = Lists.ToGodotArray<RDAttachmentFormat>( formats );
		// The view count is cast to uint, so the default of 1 means a single view.
		long id = context.renderingDevice.FramebufferFormatCreate( ga, (uint) viewCount );
		return new RDFrameBufferFormat( context, id );
	}
}
