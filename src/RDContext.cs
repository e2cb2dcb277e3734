using System.Collections.Generic;

using Godot;

namespace Welnevio;

/// <summary>
/// Holds one RenderingDevice and everything a compute run needs: the current shader and pipeline,
/// the textures bound for the next dispatch, push constants, compute groups and, inside a
/// compositor effect, the frame's render data and view. Every RDObject registers here and is freed
/// by CleanUp. Messages are collected; the first error latches HasError.
/// </summary>
public class RDContext
{
	protected RenderingDevice _renderingDevice;
	protected bool _localDevice = false;
	protected bool _hasError = false;

	protected RDShader _shader;
	protected RDPipeline _pipeline;

	protected RenderData _renderData;
	protected RenderSceneBuffersRD _sceneBuffers;
	protected RenderSceneDataRD _sceneData;
	protected int _view = -1;

	protected Vector2I _internalSize;
	protected Vector3I _computeGroups = new Vector3I( 1, 1, 1 );

	protected List<RDObject> _cleanUps = new List<RDObject>();
	protected List<string> _cleanUpInfos = new List<string>();

	/// <summary>
	/// Uniforms for the next dispatch, one list per uniform set index; within a set the binding is
	/// the assignment order.
	/// </summary>
	protected List<List<RDUniform>> _uniformSets = new List<List<RDUniform>>();

	public RDPushConstants pushConstants;
	public List<Message> messages = new List<Message>();

	/// <summary>
	/// Messages up to this level (Messages.GetLevel) are printed when they are added; 0 prints none.
	/// </summary>
	public int messageLogLevel = 0;

	public RenderingDevice renderingDevice => _renderingDevice;
	public RDShader shader => _shader;
	public Vector2I internalSize => _internalSize;
	public RenderSceneBuffersRD sceneBuffers => _sceneBuffers;
	public RenderSceneDataRD sceneData => _sceneData;
	public int view => _view;

	/// <summary>
	/// A local device is a separate RenderingDevice that runs only when SubmitAndSync is called;
	/// otherwise the main device of the renderer is used.
	/// </summary>
	public void Initialize( bool localDevice )
	{
		_localDevice = localDevice;
		_renderingDevice = localDevice ? RenderingServer.CreateLocalRenderingDevice() : RenderingServer.GetRenderingDevice();

		if ( _renderingDevice == null )
		{
			Error( "No rendering device, local:", localDevice );
		}
	}

	public static RDContext Local()
	{
		var context = new RDContext();
		context.Initialize( true );
		return context;
	}

	// Messages ========================

	public bool HasError()
	{
		return _hasError;
	}

	public void Error( params object[] messages )
	{
		_hasError = true;
		AddMessage( MessageType.Error, messages );
	}

	public void Warning( params object[] messages )
	{
		AddMessage( MessageType.Warning, messages );
	}

	public void Verbose( params object[] messages )
	{
		AddMessage( MessageType.Verbose, messages );
	}

	protected void AddMessage( MessageType type, object[] values )
	{
		var content = RJLog.Stringify( values );
		messages.Add( new Message(){ type = type, content = content } );

		if ( Messages.GetLevel( type ) > messageLogLevel )
		{
			return;
		}

		if ( type == MessageType.Error )
		{
			RJLog.Error( "RDContext:", content );
		}
		else
		{
			RJLog.Log( "RDContext " + type + ":", content );
		}
	}

	// Clean up ========================

	public void AddToCleanUp( RDObject rdObject, string info )
	{
		_cleanUps.Add( rdObject );
		_cleanUpInfos.Add( info );
	}

	public void Free( RDObject rdObject, string info )
	{
		var index = _cleanUps.IndexOf( rdObject );

		if ( index != -1 )
		{
			_cleanUps.RemoveAt( index );
			_cleanUpInfos.RemoveAt( index );
		}

		if ( rdObject == null || ! rdObject.valid )
		{
			Verbose( "Not freeing invalid object:", info );
			return;
		}

		Verbose( "Freeing:", info, rdObject.rid );
		rdObject.Free( this );
	}

	/// <summary>
	/// Frees every registered object, the latest first, so pipelines and uniform sets go before the
	/// shaders and textures they use. Objects the device already dropped with their shader are
	/// skipped. A local device is freed as well.
	/// </summary>
	public void CleanUp()
	{
		for ( int i = _cleanUps.Count - 1; i >= 0; i-- )
		{
			var rdObject = _cleanUps[ i ];

			if ( rdObject.valid && ! IsDroppedByDevice( rdObject ) )
			{
				Verbose( "Cleaning up:", _cleanUpInfos[ i ] );
				rdObject.Free( this );
			}
		}

		_cleanUps.Clear();
		_cleanUpInfos.Clear();
		_uniformSets.Clear();

		_shader = null;
		_pipeline = null;

		if ( _localDevice && _renderingDevice != null )
		{
			_renderingDevice.Free();
			_renderingDevice = null;
		}
	}

	bool IsDroppedByDevice( RDObject rdObject )
	{
		if ( rdObject is RDPipeline )
		{
			return ! _renderingDevice.ComputePipelineIsValid( rdObject.rid ) && ! _renderingDevice.RenderPipelineIsValid( rdObject.rid );
		}

		if ( rdObject is RDUniformSet )
		{
			return ! _renderingDevice.UniformSetIsValid( rdObject.rid );
		}

		return false;
	}

	// Render data ========================

	public void SetRenderData( RenderData renderData, RenderSceneBuffersRD buffers, RenderSceneDataRD sceneData )
	{
		_renderData = renderData;
		_sceneBuffers = buffers;
		_sceneData = sceneData;
		_internalSize = buffers.GetInternalSize();
	}

	/// <summary>
	/// -1 stands for the work shared by all views.
	/// </summary>
	public void SetView( int view )
	{
		_view = view;
	}

	// Program ========================

	public void SetShaderAndPipeline( RDShader shader, RDPipeline pipeline )
	{
		_shader = shader;
		_pipeline = pipeline;
	}

	public void SetProgramFromPath( string path )
	{
		var program = RDProgram.ComputeFromPath( this, path );

		if ( program == null )
		{
			return;
		}

		SetShaderAndPipeline( program.shader, program.pipeline );
	}

	public void CalculateSceneComputeGroups( int groupSize )
	{
		CalculateComputeGroups( groupSize, _internalSize );
	}

	/// <summary>
	/// Enough groups to cover size: 512x512 with group size 8 gives 64x64, 513 gives 65.
	/// </summary>
	public void CalculateComputeGroups( int groupSize, Vector2I size )
	{
		var x = ( size.X + groupSize - 1 ) / groupSize;
		var y = ( size.Y + groupSize - 1 ) / groupSize;

		_computeGroups = new Vector3I( x, y, 1 );
	}

	// Textures ========================

	public RDSampler Sampler( RenderingDevice.SamplerFilter filter, RenderingDevice.SamplerRepeatMode repeatMode )
	{
		var state = new RDSamplerState();
		state.MinFilter = filter;
		state.MagFilter = filter;
		state.RepeatU = repeatMode;
		state.RepeatV = repeatMode;
		state.RepeatW = repeatMode;

		return new RDSampler( this, _renderingDevice.SamplerCreate( state ) );
	}

	public void AssignScreenColorTexture( RDSampler sampler = null, int slot = 0 )
	{
		AssignTextureRid( _sceneBuffers.GetColorLayer( (uint) _view ), sampler, slot );
	}

	public void AssignScreenDepthTexture( RDSampler sampler = null, int slot = 0 )
	{
		AssignTextureRid( _sceneBuffers.GetDepthLayer( (uint) _view ), sampler, slot );
	}

	public void AssignTexture( RDTexture texture, RDSampler sampler = null, int slot = 0 )
	{
		AssignTextureRid( texture.rid, sampler, slot );
	}

	/// <summary>
	/// Without a sampler the texture is bound as a storage image, with one as a sampled texture.
	/// slot is the uniform set index; -1 opens the next unused set. Within a set the textures take
	/// the bindings 0, 1, ... in assignment order.
	/// </summary>
	public void AssignTextureRid( Rid texture, RDSampler sampler = null, int slot = 0 )
	{
		var uniform = new RDUniform();
		uniform.Binding = 0;

		if ( sampler == null )
		{
			uniform.UniformType = RenderingDevice.UniformType.Image;
			uniform.AddId( texture );
		}
		else
		{
			uniform.UniformType = RenderingDevice.UniformType.SamplerWithTexture;
			uniform.AddId( sampler.rid );
			uniform.AddId( texture );
		}

		if ( slot < 0 )
		{
			slot = _uniformSets.Count;
		}

		while ( _uniformSets.Count <= slot )
		{
			_uniformSets.Add( new List<RDUniform>() );
		}

		uniform.Binding = _uniformSets[ slot ].Count;
		_uniformSets[ slot ].Add( uniform );
	}

	// Running ========================

	/// <summary>
	/// Dispatches the current pipeline with the assigned textures, the push constants and the
	/// compute groups. The assigned textures are used up by this run; the uniform sets made for it
	/// are freed again once the device is done with them.
	/// </summary>
	public void ProcessComputeProgram()
	{
		if ( _shader == null || _pipeline == null )
		{
			Error( "No shader or pipeline to process" );
			_uniformSets.Clear();
			return;
		}

		var sets = new List<RDUniformSet>();

		for ( int i = 0; i < _uniformSets.Count; i++ )
		{
			var uniformSet = RDUniformSet.Create( this, _shader, i, _uniformSets[ i ] );

			if ( uniformSet == null )
			{
				_uniformSets.Clear();
				return;
			}

			sets.Add( uniformSet );
		}

		var computeList = RDComputeList.Begin( _renderingDevice );
		computeList.BindPipeline( _pipeline );

		for ( int i = 0; i < sets.Count; i++ )
		{
			computeList.BindUniformSet( sets[ i ], i );
		}

		if ( pushConstants != null && pushConstants.size > 0 )
		{
			computeList.SetPushConstants( pushConstants );
		}

		computeList.Dispatch( _computeGroups );
		computeList.End();

		sets.ForEach( s => Free( s, "Uniform Set" ) );
		_uniformSets.Clear();
	}

	/// <summary>
	/// Runs the recorded work of a local device and waits for it.
	/// </summary>
	public void SubmitAndSync()
	{
		if ( ! _localDevice )
		{
			Warning( "SubmitAndSync needs a local rendering device" );
			return;
		}

		_renderingDevice.Submit();
		_renderingDevice.Sync();
	}
}
