using Godot;

namespace Welnevio;

/// <summary>
/// Replaces the screen colour by the scene depth: white at the camera's near plane, black at its
/// far plane and beyond. The alpha stays.
/// </summary>
[Tool]
[GlobalClass]
public partial class DepthViewEffect:SingleShaderCompositorEffect
{
	public static readonly string shaderPath = WelnevioCompositorEffect.Path( "DepthView/DepthViewShader.glsl" );

	RDSampler sampler;

	protected override void OnConfigure()
	{
		EffectCallbackType = EffectCallbackTypeEnum.PostTransparent;
		_shaderPath = shaderPath;
		_groupSize = 8;
	}

	protected override void OnInitialize()
	{
		base.OnInitialize();

		sampler = context.Sampler( RenderingDevice.SamplerFilter.Nearest, RenderingDevice.SamplerRepeatMode.ClampToEdge );
	}

	protected override void SetConstants()
	{
		var projection = context.sceneData.GetCamProjection();

		constants.Set( (Vector2) context.internalSize, projection.GetZNear(), projection.GetZFar() );
	}

	protected override void RenderView()
	{
		context.AssignScreenColorTexture( null );
		context.AssignScreenDepthTexture( sampler );
		context.pushConstants = constants;
		context.ProcessComputeProgram();
	}
}
