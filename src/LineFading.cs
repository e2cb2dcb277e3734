/*
 * Produces shader code that fades alpha by the distance of each fragment to a line, in one of
 * three modes chosen by the mode field. The variables phase declares suffixed endpoint and radius
 * uniforms plus varyings, the vertex phase transforms the world-space endpoints into view or
 * screen space and writes them into those varyings, and the fragment phase reads them to measure
 * distance and passes the result to AlphaFade. All phases must use the same suffix, since each
 * refers to names declared by another; unhandled phases return an empty list.
 */
using Godot;
using System.Collections.Generic;
using System.Linq;

namespace Welnevio;

[Tool, GlobalClass]
public partial class LineFading:FadingModifier
{
  public enum Mode
  {
    /// <summary>
    /// Distance to the segment between two world points, measured in view space.
    /// </summary>
    World, 
    /// <summary>
    /// Distance to a segment from the camera to one world point.
    /// </summary>
    WorldPoint_To_Camera,
    /// <summary>
    /// Distance to the segment between two projected world points, measured in 2D screen
    /// coordinates.
    /// </summary>
    Screen
  }

  [Export]
  public Mode mode = Mode.World;

  public override bool IsSameType( FadingModifier modifier )
  { 
    // Mode is part of the type check, so instances in different modes never count as the same
    // type.
    return modifier is LineFading lineFading && lineFading.mode == this.mode;
  }

  public override List<ShaderCode> GetFadingCode( ShaderGenerationContext context, int offsetIndex, AlphaFadeMode parentFadeMode )
  {
      AlphaFadeMode fadeMode = this.GetFadeMode( parentFadeMode );
      
      string suffix = this.GetSuffix( offsetIndex );

      if( context.isIncludesPhase )
      {
        // The same three includes are returned for every mode.
        return Lists.Concat
        (
          Lists.Concat
          (
            ShaderGenerationModule.IncludeTransformLibrary(),
            ShaderGenerationModule.IncludeFromLibrary( "Line3" )
          ),
          ShaderGenerationModule.IncludeSDFLibrary()
        );
      }

      if( context.isVariablesPhase )
      {
        if( this.mode == Mode.Screen )
        {
          // Endpoint uniforms default to the origin and (1, 1, 1), with radii 0.1 and 0.15; each
          // declaration becomes its own line.
          return ToCode
          ( 
              Lists.Map
              (
                new List< string > 
                { 
                  
                  ShaderGenerationModule.Uniform( $"screenLineDistanceFadeWorldPositionA{suffix}", Godot.Vector3.Zero ),
                  ShaderGenerationModule.Uniform( $"screenLineDistanceFadeWorldPositionB{suffix}", Godot.Vector3.One ),
                  ShaderGenerationModule.VaryingVec3( $"screenLineDistanceFadeScreenPositionA{suffix}"),
                  ShaderGenerationModule.VaryingVec3( $"screenLineDistanceFadeScreenPositionB{suffix}" ),
                  ShaderGenerationModule.Uniform( $"screenLineDistanceFadeInnerRadius{suffix}", 0.1f ),
                  ShaderGenerationModule.Uniform( $"screenLineDistanceFadeOuterRadius{suffix}", 0.15f ),
                  ShaderGenerationModule.VaryingVec2( $"screenLineDistanceViewportRatio{suffix}" ),
                },
                v => RegexUtility.LineBreak( v )
              )
          );
        }

        if( this.mode == Mode.World )
        {
          return ToCode
          ( 
              Lists.Map
              (
                new List< string > 
                { 
                  
                  ShaderGenerationModule.Uniform( $"worldLineDistanceFadeWorldPositionA{suffix}", Godot.Vector3.Zero ),
                  ShaderGenerationModule.Uniform( $"worldLineDistanceFadeWorldPositionB{suffix}", Godot.Vector3.One ),
                  ShaderGenerationModule.VaryingVec3( $"worldLineDistanceFadeViewPositionA{suffix}"),
                  ShaderGenerationModule.VaryingVec3( $"worldLineDistanceFadeViewPositionB{suffix}" ),
                  ShaderGenerationModule.Uniform( $"worldLineDistanceFadeInnerRadius{suffix}", 0.1f ),
                  ShaderGenerationModule.Uniform( $"worldLineDistanceFadeOuterRadius{suffix}", 0.15f ),
                },
                v => RegexUtility.LineBreak( v )
              )
          );
        }

        if( this.mode == Mode.WorldPoint_To_Camera )
        {
          return ToCode
          ( 
              Lists.Map
              (
                new List< string > 
                { 
                  
                  ShaderGenerationModule.Uniform( $"worldCameraLineDistanceFadeWorldPosition{suffix}", Godot.Vector3.Zero ),
                  ShaderGenerationModule.VaryingVec3( $"worldCameraLineDistanceFadeViewPosition{suffix}"),
                  ShaderGenerationModule.Uniform( $"worldCameraLineDistanceFadeInnerRadius{suffix}", 0.1f ),
                  ShaderGenerationModule.Uniform( $"worldCameraLineDistanceFadeOuterRadius{suffix}", 0.15f )
                },
                v => RegexUtility.LineBreak( v )
              )
          );
        }
      }
      
      // Endpoint transforms run per vertex and reach the fragment stage through the varyings
      // declared above.
      if( context.isVertexPhase )
      {
        if( this.mode == Mode.Screen )
        {
          // Screen positions get z = 0, so the later Line3 distance is purely two-dimensional.
          return ToCode
          ( 
              RegexUtility.Indent(
              $@"

          screenLineDistanceFadeScreenPositionA{suffix} = vec3( worldToScreen( screenLineDistanceFadeWorldPositionA{suffix}, VIEW_MATRIX, PROJECTION_MATRIX ), 0.0 );
          screenLineDistanceFadeScreenPositionB{suffix} = vec3( worldToScreen( screenLineDistanceFadeWorldPositionB{suffix}, VIEW_MATRIX, PROJECTION_MATRIX ), 0.0 );

          ", "  ", true )            
          );
        }

        if( this.mode == Mode.World )
        {
          return ToCode
          ( 
              RegexUtility.Indent(
              $@"

          worldLineDistanceFadeViewPositionA{suffix} = worldToView( worldLineDistanceFadeWorldPositionA{suffix}, VIEW_MATRIX );
          worldLineDistanceFadeViewPositionB{suffix} = worldToView( worldLineDistanceFadeWorldPositionB{suffix}, VIEW_MATRIX );

          ", "  ", true )            
          );
        }

        if( this.mode == Mode.WorldPoint_To_Camera )
        {
          return ToCode
          ( 
              RegexUtility.Indent(
              $@"

          worldCameraLineDistanceFadeViewPosition{suffix} = worldToView( worldCameraLineDistanceFadeWorldPosition{suffix}, VIEW_MATRIX );

          ", "  ", true )            
          );
        }
      }
    
      // Each fragment block sits in its own GLSL braces, so unsuffixed locals such as the Line3
      // and the distance can repeat across instances without clashing.
      if( context.isFragmentPhase )
      {
        if( this.mode == Mode.Screen )
        {
          string varName = "screenLineDistanceFadeAmount" + suffix;
          string fading = AlphaFade.Fragment( varName, fadeMode );

          // The aspect factor divides the viewport size by its larger side, e.g. 1920×1080 gives
          // (1, 0.5625); fragment and endpoints are scaled alike, so the shorter axis is shrunk
          // before the distance is measured.
          return ToCode
          ( 
              RegexUtility.Indent(
              $@"

          {{

          vec2 screenRatioMultiply = VIEWPORT_SIZE;

          if ( screenRatioMultiply.x > screenRatioMultiply.y )
          {{
            screenRatioMultiply /= VIEWPORT_SIZE.x;
          }}
          else
          {{
            screenRatioMultiply /= VIEWPORT_SIZE.y;
          }}

          vec2 screenVertex = viewToScreen( VERTEX, PROJECTION_MATRIX ) * screenRatioMultiply;

         

          Line3 screenLineDistanceFadeLine3;
          screenLineDistanceFadeLine3.start = screenLineDistanceFadeScreenPositionA{suffix} * vec3( screenRatioMultiply, 1.0 );
          screenLineDistanceFadeLine3.end = screenLineDistanceFadeScreenPositionB{suffix} * vec3( screenRatioMultiply, 1.0 );

          float screenLineDistanceFadeDistance = Line3_getDistance( screenLineDistanceFadeLine3, vec3( screenVertex, 0.0 ) );

          float {varName} = clamp( smoothstep( screenLineDistanceFadeInnerRadius{suffix}, screenLineDistanceFadeOuterRadius{suffix}, screenLineDistanceFadeDistance ), 0.0, 1.0 );

          {fading}

          }}
          ", "  ", true ) );
        }

        // smoothstep maps distance to alpha: 0 at or inside the inner radius, 1 at or beyond the
        // outer; with 0.1 and 0.15, a distance of 0.125 gives 0.5.
        if( this.mode == Mode.World )
        {
          string varName = "worldLineDistanceFadeAmount" + suffix;
          string fading = AlphaFade.Fragment( varName, fadeMode );

          // In the fragment stage VERTEX is a view-space position, matching the view-space
          // endpoints written in the vertex phase.
          return ToCode
          ( 
              RegexUtility.Indent(
              $@"

          {{
         
          Line3 worldLineDistanceFadeLine3;
          worldLineDistanceFadeLine3.start = worldLineDistanceFadeViewPositionA{suffix};
          worldLineDistanceFadeLine3.end = worldLineDistanceFadeViewPositionB{suffix};

          float worldLineDistanceFadeDistance = Line3_getDistance( worldLineDistanceFadeLine3, VERTEX );

          float {varName} = clamp( smoothstep( worldLineDistanceFadeInnerRadius{suffix}, worldLineDistanceFadeOuterRadius{suffix}, worldLineDistanceFadeDistance ), 0.0, 1.0 );

          {fading}

          }}
          ", "  ", true ) );
        }

        if( this.mode == Mode.WorldPoint_To_Camera )
        {
          string varName = "worldLineDistanceFadeAmount" + suffix;
          string fading = AlphaFade.Fragment( varName, fadeMode );

          // The shape is a round cone from the view-space origin, where the camera sits, to the
          // point, with radius 0 at the camera and the inner radius at the point; distance outside
          // it is ramped over the gap between the radii, so 0.1 and 0.15 fade over 0.05, and
          // points inside give 0.
          return ShaderGenerationModule.ToCode
          ( 
              RegexUtility.Indent(
              $@"

          {{
         
          float worldLineDistanceFadeDistance = sdRoundCone( VERTEX, vec3( 0.0, 0.0, 0.0), worldCameraLineDistanceFadeViewPosition{suffix}, 0, worldCameraLineDistanceFadeInnerRadius{suffix} );


          float {varName} = clamp( smoothstep( 0, ( worldCameraLineDistanceFadeOuterRadius{suffix} - worldCameraLineDistanceFadeInnerRadius{suffix} ), worldLineDistanceFadeDistance ), 0.0, 1.0 );

          {fading}

          }}
          ", "  ", true ) );
        }
      }

      // Phases other than includes, variables, vertex and fragment return no code.
      return new List<ShaderCode> { };
  }
    
}
