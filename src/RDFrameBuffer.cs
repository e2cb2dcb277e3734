/*
 * A framebuffer wrapper built from texture attachments and a framebuffer format, registered for
 * cleanup through RDObject.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

public class RDFrameBuffer:RDObject
{
	public RDFrameBuffer( RDContext context, Rid rid ):base( context, rid )
	{}

	public static RDFrameBuffer Create( RDContext context, List<RDTexture> textures, RDFrameBufferFormat format )
	{
		// Attachment order follows the texture list order and must line up with the format's
		// attachment list.
		var attachments = textures.Map( ( t)=> t.rid );
		var ga = Lists.ToGodotArray<Rid>( attachments );

		var rid = context.renderingDevice.FramebufferCreate( ga, format.id );

		return new RDFrameBuffer( context, rid );
	}
}
