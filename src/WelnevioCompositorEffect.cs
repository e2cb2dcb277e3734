// @tool

using Godot;
using System;
using System.Collections.Generic;

using System.IO;

namespace Welnevio
{
  [Tool][GlobalClass]
  public abstract partial class WelnevioCompositorEffect:CompositorEffect 
  {
    /// <summary>
    /// Created on the render thread in _InitializeCompositorEffect, so it is null until that
    /// deferred call runs; _Notification returns early while it is null.
    /// </summary>
    private RDContext _context = null;
    /// <summary>
    /// Latches: after any exception or context error, every later _RenderCallback only logs the
    /// error messages and returns.
    /// </summary>
    private bool _hasError = false;

    public static readonly String effectsPath = "res://addons/welnevio_action_library/Runtime/Rendering/Compositor/CompositorEffects";
    
    [ExportToolButton("Clear Caches")]
    public Callable clearCachesButton => Callable.From( () => ClearCaches()  );

    /// <summary>
    /// No separator handling, e.g. Path("Blur/blur.glsl") yields effectsPath followed by
    /// "/Blur/blur.glsl".
    /// </summary>
    public static String Path( String path )
    {
      return effectsPath + "/" +path;
    }
    
    public RDContext context 
    {
      get{  return _context ; }
    }

    protected virtual void OnConfigure(){}
    protected virtual void OnInitialize(){}
    
    protected virtual void ForAllViews(){}
    protected virtual void RenderView(){}
    
    public WelnevioCompositorEffect() 
    {
      // Setup is queued on the render thread, so the context does not exist yet when the
      // constructor returns.
      RenderingServer.CallOnRenderThread( Callable.From( _InitializeCompositorEffect  ) );
    }

    public virtual void ClearCaches(){}
        
    protected void _InitializeCompositorEffect()
    {
      // OnConfigure runs before the context exists, so overrides can set fields such as a shader
      // path but must not use context; OnInitialize runs after it is initialized.
      OnConfigure();
      
      _context = new RDContext();
      _context.Initialize( false );
      OnInitialize();
    }
    
    public override void _RenderCallback( int effectCallbackType, RenderData renderData )
		{	
			if( _hasError || context.HasError() )
			{
				List<Message> errors = Lists.Filter( context.messages, ( m ) => m.type == MessageType.Error );				
				Nodes.LogInfo( this, "_hasError", _hasError, "context.HasError()", context.HasError(), Lists.Join( errors, "\n" ) );
				
				return;
			}

			// Clears the previous frame's messages so that HasError at the end reflects only this
			// frame.
			context.messages.Clear();
			
			try
			{
				if( context.renderingDevice == null ){ context.Error( "No render device" ); return; }
			
				var sceneBuffers = (RenderSceneBuffersRD) renderData.GetRenderSceneBuffers();
				var sceneData = (RenderSceneDataRD) renderData.GetRenderSceneData();
				
				if( sceneBuffers == null && sceneData == null ){ context.Error( "sceneBuffers == null && sceneData == null" ); return; }
				
				var internalSize = sceneBuffers.GetInternalSize();
			
				// An empty render target is skipped with a warning rather than an error.
				if( internalSize.X == 0 || internalSize.Y == 0 ){ context.Warning( "InternalSize.X == 0 || InternalSize.Y == 0" ); return; }
				
				_context.SetRenderData( renderData, sceneBuffers, sceneData );
				
				// View -1 marks the scene-wide pass; then RenderView runs once per view, e.g.
				// twice, for views 0 and 1, when there are two views.
				_context.SetView( -1 ); 
				ForAllViews();
				
				var numberOfViews = sceneBuffers.GetViewCount();
				
				for( var v = 0; v < numberOfViews; v++ )
				{
					_context.SetView( v );											
					RenderView();
				}
			}  
			catch (Exception e)
			{
				Nodes.LogError( this, e );
				_hasError = true;
				context.Error( e );
			}
			
			
			// Errors a subclass logs through context without throwing also stop all later frames.
			if( context.HasError() )
			{
				this._hasError = true;
			}			
		}

    public override void _Notification( int what )
    {
      if( context == null ){ return; }

      RDShader _shader = context.shader;
        
      context.Verbose( "Got notification: ", what );
      
      // Cleanup happens only on predelete with a valid shader and a rendering device; any other
      // notification just logs which condition failed.
      if
      (
        what != NotificationPredelete 
        || _shader == null || !_shader.valid
        || context.renderingDevice == null
      )
      {
        context.Verbose
        (
          "what != NotificationPredelete", what != NotificationPredelete,                    
          "( _shader == null || !_shader.valid )", ( ( _shader == null || !_shader.valid ) ),
          "rd == null", context.renderingDevice == null
        );

        return;
      }
      
      // The shader is freed first, then the context releases the rest of its resources.
      context.Free( _shader, "Shader" );
      context.CleanUp();
    }
  }
}
