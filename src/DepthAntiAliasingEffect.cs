/*
 * Runs a single compute shader that softens edges found from depth and color contrast after
 * transparent geometry is drawn. OnConfigure picks the stage, the shader and an 8-wide work group.
 * OnInitialize adds a nearest, clamp-to-edge sampler. Each view gets rescaled constants before the
 * screen color and depth are bound and the program is dispatched.
 */
using Godot;
using System;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class DepthAntiAliasingEffect:SingleShaderCompositorEffect
{
    public static readonly string shaderPath = WelnevioCompositorEffect.Path( "DepthAntiAliasing/DepthAntiAliasingShader.glsl" );

    /// <summary>
    /// Nearest filtering with clamp-to-edge, used only for reading the depth texture.
    /// </summary>
    RDSampler sampler;

    [Export( PropertyHint.Range, "0,1")]
    public float effectStrength = 1.0f;

    [Export( PropertyHint.Range, "0,1")]
    public float greyAmount = 0;

    [Export( PropertyHint.Range, "0,20")]
    public float depthEdgeTreshold = 2;

    [Export( PropertyHint.Range, "0,1")]
    public float depthEdgeIntensity = 1;

    [Export( PropertyHint.Range, "0,100")]
    public float colorContrastTreshold = 2;

    [Export( PropertyHint.Range, "0,1")]
    public float colorContrastIntensity = 1;

    [Export( PropertyHint.Range, "0,1")]
    public float depthAmount = 0;

    [Export( PropertyHint.Range, "0,1")]
    public float debugView = 0;

    protected override void OnConfigure()
    {
        EffectCallbackType = EffectCallbackTypeEnum.PostTransparent;
        _shaderPath = shaderPath;
        _groupSize = 8;
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();

        sampler = context.Sampler(
            RenderingDevice.SamplerFilter.Nearest, 
            RenderingDevice.SamplerRepeatMode.ClampToEdge
        );
    }

    protected override void SetConstants()
    {
        // Thresholds are divided by 100 and intensities multiplied by 20 before use; for example,
        // a depth threshold of 2 becomes 0.02 and an intensity of 1 becomes 20.
        constants.Set( 
            (Vector2)context.internalSize,
            new Vector2( greyAmount, depthAmount),
            effectStrength,
            depthEdgeTreshold / 100.0f,
            depthEdgeIntensity * 20,
            colorContrastTreshold / 100f,
            colorContrastIntensity * 20,
            debugView
        );
    }

    protected override void RenderView()
    {
        // The color texture is bound with no sampler, while depth uses the nearest sampler created
        // in OnInitialize.
        context.AssignScreenColorTexture( null );      
        context.AssignScreenDepthTexture( sampler );
        // The constants go to the context before the dispatch that reads them.
        context.pushConstants = constants;
        context.ProcessComputeProgram();
    }
}
