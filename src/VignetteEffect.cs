using Godot;

namespace Welnevio;

/// <summary>
/// Darkens the screen toward its corners; amount 0 leaves it unchanged, 1 turns the corners black.
/// </summary>
[Tool]
[GlobalClass]
public partial class VignetteEffect:SingleShaderCompositorEffect
{
	public static readonly string shaderPath = WelnevioCompositorEffect.Path( "Vignette/VignetteShader.glsl" );

	[Export( PropertyHint.Range, "0,1" )]
	public float amount = 0.5f;

	protected override void OnConfigure()
	{
		EffectCallbackType = EffectCallbackTypeEnum.PostTransparent;
		_shaderPath = shaderPath;
		_groupSize = 8;
	}

	protected override void SetConstants()
	{
		constants.Set( (Vector2) context.internalSize, amount );
	}

	protected override void RenderView()
	{
		context.AssignScreenColorTexture( null );
		context.pushConstants = constants;
		context.ProcessComputeProgram();
	}
}
