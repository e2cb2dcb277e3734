using Godot;

namespace Welnevio;

/// <summary>
/// Everything RDPipeline.CreateRender needs besides the shader; the states start as the device
/// defaults.
/// </summary>
public class RDRenderPipelineSetup
{
	public RDFrameBufferFormat frameBufferFormat;
	public RDVertexFormat vertexFormat;
	public RenderingDevice.RenderPrimitive primitive = RenderingDevice.RenderPrimitive.Triangles;
	public RDPipelineRasterizationState rasterizationState = new RDPipelineRasterizationState();
	public RDPipelineMultisampleState multisampleState = new RDPipelineMultisampleState();
	public RDPipelineDepthStencilState stencilState = new RDPipelineDepthStencilState();
	public RDPipelineColorBlendState blendState = new RDPipelineColorBlendState();
}
