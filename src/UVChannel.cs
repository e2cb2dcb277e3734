/*
 * Combines one UV source and one modifier into the code for a single named UV target. It adds a
 * varying declaration when the target is not a built-in.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class UVChannel:ShaderGenerationModule
  {
    [Export]
    public string uvTarget = "UV";

    [Export]
    public UVSource uvSource = new MeshUVSource();

    [Export]
    public UVModifier modifier = new UVScaleOffset();

    public List<ShaderCode> GetShaderCode( ShaderGenerationContext context )
    {
      // The source and modifier take this channel's uniform group, so it must be set before they
      // generate their code.
      uvSource.uniformGroup = this.uniformGroup;
      modifier.uniformGroup = this.uniformGroup;

      List<ShaderCode> uvComputation = uvSource.GetUV( context, uvTarget, 0 );
      List<ShaderCode> modification = modifier.ModifyUV( context, uvTarget );

      if( uvComputation == null && modification == null )
      {
        return null;
      }
      
      List<ShaderCode> output = new List<ShaderCode>();

      if( uvComputation != null )
      {
        output.AddRange( uvComputation );
      }

      if( modification != null )
      {
        output.AddRange( modification );
      }

      // Targets other than UV and UV2 need a varying vec2, declared in the variables phase.
      if( context.phase == ShaderPhase.Variables )
      {
        if( uvTarget != "UV" && uvTarget != "UV2" )
        {
          output.Add( ToCode( VaryingVec2( uvTarget ) + "\n" ) );
        }
      }

      return output;
    }
  }
}
