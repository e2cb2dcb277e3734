// @tool

using Godot;
using System;


namespace Welnevio
{
  [Tool][GlobalClass]
  public abstract partial class SingleShaderCompositorEffect:WelnevioCompositorEffect 
  {
    protected String  _shaderPath = null;
    
    protected RDShader   _shader = null;
    protected RDPipeline _pipeline = null;
  
    /// <summary>
    /// Work-group edge length handed to context.CalculateSceneComputeGroups once per frame;
    /// subclasses may change it to match the local size declared in their shader.
    /// </summary>
    protected int _groupSize = 16;
    protected RDPushConstants _constants = new RDPushConstants();
    
    protected override void OnInitialize()
    {
      context.Verbose( "Trying to load shader: ", _shaderPath );

      // _shaderPath must be set before this runs; if it is still null, an error is logged and
      // neither shader nor pipeline is created.
      if( _shaderPath == null )
      {
        context.Error( "_shaderPath == null" );
        return;
      }
      
      var shaderFile = GD.Load<RDShaderFile>( _shaderPath );
      
      if( shaderFile == null )
      {
        context.Error( "Couldn't load shader at path:", _shaderPath );
        return;
      }
      
      // Every failure below logs through context.Error and returns early, leaving the later fields
      // null so the pipeline is never handed to the context.
      _shader = RDShader.CreateFromSpirV( context, shaderFile.GetSpirV( null ), null );
      
      if( _shader == null )
      {
        context.Error( "Couldn't create shader from code, path:", _shaderPath );
        return;
      }
      
      _pipeline = RDPipeline.CreateCompute( context, _shader );

      if( _pipeline == null )
      {
        context.Error( "Couldn't create pipeline from compiled shader, path:", _shaderPath );
        return;
      }
      
      context.Verbose( "Created shader at path: ", _shaderPath );
      // _Notification later reads this shader back through context.shader to free it when the
      // effect is deleted.
      context.SetShaderAndPipeline( _shader, _pipeline );
    }

    public RDPushConstants constants => _constants;

    protected override void ForAllViews()
    {
      // Runs once per frame with the view set to -1, before the per-view loop, so group counts and
      // constants are computed for the whole scene.
      context.CalculateSceneComputeGroups( _groupSize );
      SetConstants();
    }
    
    /// <summary>
    /// Hook for subclasses to fill _constants each frame; the base does nothing.
    /// </summary>
    protected virtual void SetConstants(){}
    
    public override void ClearCaches()
    {
      // Called from the editor's Clear Caches button; empties the push constants so they are
      // rebuilt on the next SetConstants.
      _constants.Clear();
    }
  }
}
