using Godot;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class MeshUVSource:UVSource
  {
    /// <summary>
    /// The names must stay as they are: their text becomes the shader expression, and the last two
    /// letters after "_" become a swizzle (YW selects the second pair, zw).
    /// </summary>
    public enum MeshUV
    {
      UV,
      UV2,
      CUSTOM0_XY,
      CUSTOM0_YW,
      CUSTOM1_XY,
      CUSTOM1_YW,
      CUSTOM2_XY,
      CUSTOM2_YW,
      CUSTOM3_XY,
      CUSTOM3_YW,
      COLOR_XY,
      COLOR_ZW
    }

    [Export]
    public MeshUV meshUV;

    /// <summary>
    /// Emits code only in the vertex phase.
    /// </summary>
    public override List<ShaderCode> GetUV( ShaderGenerationContext context, string target, int offsetIndex )
    {
      if( ShaderPhase.Vertex != context.phase )
      {
        return null;
      }

      string value = meshUV + "";

      // CUSTOM0_YW becomes "CUSTOM0.zw" and COLOR_ZW becomes "COLOR.zw". UV and UV2 are at most
      // three characters long and pass through unchanged.
      if( value.Length > 3 && value[ value.Length - 3] == '_' )
      {
        string rightSide = "." + value.Substring( value.Length - 2).ToLowerInvariant();

        if( rightSide == ".yw" ) { rightSide = ".zw"; }

        value = value.Substring( 0, value.Length - 3 ) + rightSide;
      }

      // The assignment is emitted without indentation or a trailing newline.
      return ToUnsortableCode
      (
        target + " = " + value +";"
      );
    }
  }
}
