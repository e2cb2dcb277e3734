/*
 * Blurs the rendered color image of each view with a compute shader run in three passes every
 * frame. The constructor schedules creation of the shader, its compute pipeline and a linear
 * sampler on the render thread. Each render callback then runs DoPass for passes 1, 2 and 3. Pass
 * 1 reads the screen image into the first half of the backbuffers, pass 2 reads those into the
 * second half, and pass 3 writes the second half back onto the screen image. The backbuffers are
 * shared state that InitBackbuffer reallocates when the view count grows or the size or mip level
 * changes, and the predelete notification frees them together with the shader and sampler.
 */
using Godot;
using System.Collections.Generic;
using System;
using Welnevio;

namespace Welnevio;

[Tool]
[GlobalClass]
public abstract partial class BlurCompositorEffect:
CompositorEffect
{
    /// <summary>
    /// The choice reaches the shader as an int push constant, 1 for Gaussian and 0 for Box.
    /// </summary>
    public enum BlurType
    {
        Box, Gaussian
    }

    [ExportGroup( "Blur Properties" )]
    [Export]
    public BlurType blurType;
    /// <summary>
    /// The value sent to the shader is capped at blurWidth, so 30 samples with a width of 20 sends
    /// 20.
    /// </summary>
    [Export( PropertyHint.Range, "1,80" )]
    public int blurSamples = 15;
    [Export( PropertyHint.Range, "1,80" )]
    public int blurWidth = 80;
    [Export( PropertyHint.Range, "0,0.5" )]
    public float dither;
    /// <summary>
    /// Divides the backbuffer resolution and the dispatch size of passes 1 and 2, so 1920x1080 at
    /// level 2 blurs at 960x540.
    /// </summary>
    [Export( PropertyHint.Range, "1,4" )]
    public int mipLevel = 1;
    [Export]
    public bool logDebugInfo;

    /// <summary>
    /// Hold the size and mip level used at the last backbuffer allocation, and DoPass compares them
    /// to decide whether to reallocate.
    /// </summary>
    public Vector2I sizeCache;
    public int mipCache;
    public RenderingDevice rd;
    public Rid shader;
    public Rid pipeline;
    public RDTextureFormat backbufferFormat;
    public RDTextureView texview;
    public RDSamplerState samplerState;
    public Rid linearSampler;
    /// <summary>
    /// Holds two textures per view: indexes below the view count are pass 1 targets, and indexes
    /// from the view count up are pass 2 targets.
    /// </summary>
    public Godot.Collections.Array backbuffers = new Godot.Collections.Array();

    public BlurCompositorEffect()
    {
        RJLog.Log( "_Init" );
        // The rendering device has to be used on the render thread, so setup is deferred there
        // instead of running in the constructor.
        RenderingServer.CallOnRenderThread(
            Godot.Callable.From( InitializeComputeShader )
        );
    }

    public void InitializeComputeShader()
    {
        RJLog.Log( "InitializeComputeShader" );
        rd = RenderingServer.GetRenderingDevice();

        // When no device is available, rd stays null and every later DoPass returns at once.
        if( rd == null )
        {
            RJLog.Log( "Initializing failed" );
            return;
        }
        RJLog.Log( "Initializing succeed, loading shader" );
        RDShaderFile shaderFile = ( RDShaderFile ) GD.Load(
            WelnevioCompositorEffect.Path( "Blur/BlurEffect.glsl" )
        );
        shader = rd.ShaderCreateFromSpirV( shaderFile.GetSpirV() );
        pipeline = rd.ComputePipelineCreate( shader );

        samplerState = new RDSamplerState();
        samplerState.MinFilter = RenderingDevice.SamplerFilter.Linear;
        samplerState.MagFilter = RenderingDevice.SamplerFilter.Linear;

        linearSampler = rd.SamplerCreate( samplerState );

        RJLog.Log( "Initializing done", shader, pipeline, samplerState, linearSampler );
    }

    public override void _Notification( int what )
    {
        if( what == NotificationPredelete )
        {
            // Freeing only happens once initialization has created a valid shader on a device.
            if( shader.IsValid && rd != null )
            {
                rd.FreeRid( shader );
                rd.FreeRid( linearSampler );

                foreach( Rid backbuffer in backbuffers )
                {
                    rd.FreeRid( backbuffer );
                }
            }
        }
    }
    public override void _RenderCallback( int effectCallbackType, RenderData renderData )
    {
        // The order matters because each pass reads the texture that the previous pass wrote.
        DoPass( renderData, 1 );
        DoPass( renderData, 2 );
        DoPass( renderData, 3 );
    }

    public void DoPass( RenderData renderData, int passNum )
    {
        if( rd == null )
        {
            Nodes.LogInfoIf( this, logDebugInfo, "No RD" );
            return;
        }
        RenderSceneBuffersRD sceneBuffers = (RenderSceneBuffersRD)renderData.GetRenderSceneBuffers();
        RenderSceneDataRD sceneData = (RenderSceneDataRD)renderData.GetRenderSceneData();
        if( sceneBuffers == null && sceneData == null )
        {
            Nodes.LogInfoIf( this, logDebugInfo, "sceneBuffers == null && sceneData == null" );
            return;
        }
        Vector2I size = sceneBuffers.GetInternalSize();
        // A zero-sized buffer has nothing to blur, so no textures or dispatches are made.
        if( size.X == 0 || size.Y == 0 )
        {
            Nodes.LogInfoIf( this, logDebugInfo, "size.X == 0 || size.Y == 0" );
            return;
        }

        int xGroups, yGroups;
        if( passNum == 1 || passNum == 2)
        {
            // Integer division plus one covers a partial tile at the edge, so a width of 1920 at
            // mip level 2 gives 1920/2/16+1 = 61 groups.
            xGroups = size.X / mipLevel / 16 + 1;
            yGroups = size.Y / mipLevel / 16 + 1;
        }
        else
        {
            xGroups = size.X / 16 + 1;
            yGroups = size.Y / 16 + 1;
        }

        int viewCount = (int)sceneBuffers.GetViewCount();
        // Reallocation also happens when the list holds too few textures for the current view
        // count.
        if( backbuffers.Count < viewCount * 2 || sizeCache != size || mipCache != mipLevel)
        {
            InitBackbuffer( viewCount * 2, size );
        }

        List<byte> bytes = new List<byte>();
        List<float> floats = new List<float>();
        List<int> ints = new List<int>();
        if( passNum == 1 || passNum == 2)
        {
            // These are integer divisions that are then stored as floats, so they match the
            // backbuffer width and height.
            floats.Add( size.X / mipLevel );
            floats.Add( size.Y / mipLevel );
        }
        else
        {
            floats.Add( size.X );
            floats.Add( size.Y );
        }
        floats.Add( dither );
        ints.Add( this.blurType == BlurType.Gaussian ? 1 : 0 );
        ints.Add( Mathf.Min( blurSamples, blurWidth ) );
        ints.Add( blurWidth );
        ints.Add( passNum );
        bytes.AddRange( Bytes.Convert( floats ) );
        bytes.AddRange( Bytes.Convert( ints ) );
        // Pads the push constant with zero bytes to at least 32 bytes.
        while( bytes.Count < 32 )
        {
            bytes.Add( 0 );
        }

        for( int viewIndex = 0; viewIndex < viewCount; viewIndex ++ )
        {
            int i = viewIndex;
            Rid image = sceneBuffers.GetColorLayer( (uint)i );
            Rid samplerSet = new Rid();
            Rid backbufferImageSet = new Rid();
            Rid imageSet = new Rid();
            // Set 0 is always the storage image that gets written and set 1 is the sampled texture
            // that gets read.
            if( passNum == 1 )
            {
                backbufferImageSet = CreateImageUniformSet( ( Rid )backbuffers[i] );
                samplerSet = CreateSamplerUniformSet( image );
            }
            else if( passNum == 2 )
            {
                imageSet = CreateImageUniformSet( ( Rid )backbuffers[viewCount + i] );
                backbufferImageSet = CreateSamplerUniformSet( ( Rid )backbuffers[i] );
            }
            else if( passNum == 3 )
            {
                imageSet = CreateImageUniformSet( image );
                samplerSet = CreateSamplerUniformSet( ( Rid )backbuffers[viewCount + i] );
            }

            // Every view gets its own compute list with its own bindings and dispatch.
            long computeList = rd.ComputeListBegin();
            rd.ComputeListBindComputePipeline( computeList, pipeline );
            if( passNum == 1 )
            {
                rd.ComputeListBindUniformSet( computeList, backbufferImageSet, 0 );
                rd.ComputeListBindUniformSet( computeList, samplerSet, 1 );
            }
            else if( passNum == 2 )
            {
                rd.ComputeListBindUniformSet( computeList, imageSet, 0 );
                rd.ComputeListBindUniformSet( computeList, backbufferImageSet, 1 );
            }
            else if( passNum == 3 )
            {
                rd.ComputeListBindUniformSet( computeList, samplerSet, 1 );
                rd.ComputeListBindUniformSet( computeList, imageSet, 0 );
            }
            rd.ComputeListSetPushConstant( computeList, bytes.ToArray(), (uint)bytes.Count );
            rd.ComputeListDispatch( computeList, (uint)xGroups, (uint)yGroups, 1 );
            rd.ComputeListEnd();
        }
    }



    /// <summary>
    /// Wraps an image as binding 0 of set 0. UniformSetCacheRD returns a cached set for the same
    /// inputs, so calling this every frame does not build new sets.
    /// </summary>
    Rid CreateImageUniformSet( Rid image )
    {
        var imageUniform = new RDUniform
        {
            UniformType = RenderingDevice.UniformType.Image,
            Binding = 0
        };
        imageUniform.AddId( image );
        return UniformSetCacheRD.GetCache(
            shader,
            0,
            new Godot.Collections.Array<RDUniform> { imageUniform }
        );
    }

    /// <summary>
    /// Pairs the linear sampler with the texture at binding 0 of set 1, so reads between the
    /// full-size image and a smaller backbuffer are filtered.
    /// </summary>
    Rid CreateSamplerUniformSet( Rid texture )
    {
        var samplerUniform = new RDUniform
        {
            UniformType = RenderingDevice.UniformType.SamplerWithTexture,
            Binding = 0
        };
        samplerUniform.AddId( linearSampler );
        samplerUniform.AddId( texture );
        return UniformSetCacheRD.GetCache(
            shader,
            1,
            new Godot.Collections.Array<RDUniform> { samplerUniform }
        );
    }

    /// <summary>
    /// Frees all existing backbuffers first, then creates count textures at the size divided by
    /// mipLevel. The format and view objects are reused across calls.
    /// </summary>
    public void InitBackbuffer(int count, Vector2I size)
    {
        foreach (Rid backbuffer in backbuffers)
        {
            rd.FreeRid( backbuffer );
        }
        backbuffers.Clear();

        if( backbufferFormat == null )
        {
            backbufferFormat = new RDTextureFormat();
        }
        backbufferFormat.Format = RenderingDevice.DataFormat.R16G16B16A16Sfloat;
        backbufferFormat.Width = (uint)(size.X / mipLevel);
        backbufferFormat.Height = (uint)(size.Y / mipLevel);
        // The storage bit lets a pass write the texture as an image, and the sampling bit lets the
        // next pass read it through the sampler.
        backbufferFormat.UsageBits = RenderingDevice.TextureUsageBits.StorageBit | RenderingDevice.TextureUsageBits.SamplingBit;

        if( texview == null )
        {
            texview = new RDTextureView();
        }

        for( int i = 0; i < count; i ++ )
        {
            backbuffers.Add( rd.TextureCreate( backbufferFormat, texview ) );
        }

        // Recording these values stops DoPass from reallocating again until the size or mip level
        // changes.
        mipCache = mipLevel;
        sizeCache.X = size.X;
        sizeCache.Y = size.Y;
    }
}
