/*
 * Creates pipeline RIDs through the context's device, compute ones from a shader alone and render
 * ones from a shader plus a setup bundle. Each result is wrapped in RDPipeline, which registers it
 * for cleanup.
 */
using Godot;
using Godot.Collections;

namespace Welnevio;

public class RDPipeline:RDObject
{
	public RDPipeline( RDContext context, Rid rid ):base( context, rid )
	{}

    public static RDPipeline CreateCompute( RDContext context, RDShader shader )
    {
        var pid = context.renderingDevice.ComputePipelineCreate( shader.rid );
        return new RDPipeline( context, pid );
    }

	public static RDPipeline CreateRender( RDContext context, RDShader shader, RDRenderPipelineSetup setup )
	{
		// Framebuffer and vertex formats are passed by the ids of the setup's wrappers, so those
		// must exist before the pipeline is created; the remaining states are passed through
		// unchanged.
		var rid = context.renderingDevice.RenderPipelineCreate
		(
			shader: shader.rid, 
			framebufferFormat: setup.frameBufferFormat.id, 
			vertexFormat: setup.vertexFormat.id, 
			primitive: setup.primitive,
			rasterizationState:setup.rasterizationState,
			multisampleState:setup.multisampleState,
			stencilState:setup.stencilState,
			colorBlendState:setup.blendState
		);

		return new RDPipeline( context, rid );
	}
}
