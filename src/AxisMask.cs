/*
 * Builds shader code that turns a position into a mask value along one axis. In the includes phase
 * it requests the transform and math libraries. In the variables phase it declares min and max
 * uniforms plus optional position and rotation uniforms. In the fragment phase it reads a point,
 * optionally rotates it, moves it into the target space, takes one component and normalizes it
 * between min and max.
 */
using System;
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
  [Tool][GlobalClass]
  public partial class AxisMask: SpatialMask
  {
    public enum Source
    { Vertex, Uniform }

    [Export]
    public Source fromSource;

    [Export]
    public bool eulerRotation = true;

    [Export]
    public bool clamp = true;
    
    [Export]
    public ShaderTransformSpace uniformSourceFromSpace;
    
    [Export]
    public ShaderTransformSpace toSpace;
 
    [Export]
    public Math3D.Axis toAxis;

    public override List<ShaderCode> GetMaskCode( ShaderGenerationContext context, string contextName, string maskName )
    {
      
      if ( ShaderPhase.Includes == context.phase )
      {
        return Lists.Concat( IncludeTransformLibrary(), IncludeMathLibrary() );
      }

      var uniformPrefix = contextName + "AxisMask";
      var rangeMinUniformName = uniformPrefix + "_Min";
      var rangeMaxUniformName = uniformPrefix + "_Max";

      var uniformPosition = uniformPrefix + "_AxisPosition";

      var uniformRotation = uniformPrefix + "_AxisRotation";
      

      var structName = contextName + "AxisMask";
      
      if ( ShaderPhase.Variables == context.phase )
      {
        var uniforms = new List<ShaderCode>();

        uniforms.AddRange( ToCode( Uniform( rangeMinUniformName, 0.0f ) + "\n" ) );
        uniforms.AddRange( ToCode( Uniform( rangeMaxUniformName, 0.0f ) + "\n" ) );

        // The position uniform exists only for the Uniform source; vertex sourcing reads VERTEX
        // instead.
        if ( fromSource == Source.Uniform )
        {
          uniforms.AddRange( ToCode( Uniform( uniformPosition, Vector3.Zero ) ) );
        }

        if ( eulerRotation )
        {
          uniforms.AddRange( ToCode( Uniform( uniformRotation, Vector3.Zero ) ) );
        }


        return AsUniformGroup( structName, uniforms );
      }

      if ( context.isFragmentPhase )
      {
        var uniformToRegexReplace = fromSource == Source.Vertex ? "VERTEX" : uniformPosition;

        if ( eulerRotation )
        {
          // Rotation wraps the source expression before the space transform, so it is applied in
          // the source space.
          uniformToRegexReplace = $"rotateEulerDegrees( { uniformToRegexReplace }, { uniformRotation } )";
        }
        
        // VERTEX is always treated as view space; only a uniform source uses
        // uniformSourceFromSpace.
        var fromSpace = ( fromSource == Source.Vertex ? ShaderTransformSpace.View : uniformSourceFromSpace );
       
       string transformedPoint = ShaderTransformSpaceUtility.FromPoint( fromSpace, toSpace, uniformToRegexReplace );
        

        // The enum name is lowercased into a swizzle, so an axis named Y selects ".y" from the
        // transformed point.
        var position =  "("+ transformedPoint+")."+ ( toAxis +"" ).ToLower();
      
        string normalizeMethod = "normalizeToRange01";
        
        if ( ! clamp )
        {
          normalizeMethod = "normalizeToRange";
        }

        // Doubled braces emit literal braces, scoping these locals so masks sharing a context name
        // do not redeclare them.
        var getter = $@"
        
        {{

          float {contextName}_AxisValue = {position}; 
          float {contextName}_normalizedValue = {normalizeMethod}( {contextName}_AxisValue, {rangeMinUniformName}, {rangeMaxUniformName} );

          {maskName} = {contextName}_normalizedValue;
        }}        
        ";
      
        getter = RegexUtility.Indent( getter, "    ", true );
        
        return ToCode( getter + "\n" );
      }

      return null;
    }

  }
}
