/*
 * Collects the code of every UV channel into one variant, with all channels placed in the
 * UVChannels uniform group.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class UVModule:ShaderGenerationModule
  {
    [Export]
    public UVChannel[] channels = [];

    public override List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
      List<ShaderCode> uvChannels = new List<ShaderCode>();
  
      Arrays.ForEach<UVChannel>
      (
        channels,
        c =>
        {
          c.uniformGroup = "UVChannels";
          List<ShaderCode> code = c.GetShaderCode( context );

          if( code == null )
          {
            return;
          }

          uvChannels.AddRange( code );
        }
      );

      // Marks each piece unsortable, since a modifier's vertex line reads the target that the
      // source assigned just before it.
      uvChannels.ForEach
      (
        sc => sc.sortableCode = false
      );

      return ToVariants( uvChannels );
    }
  }
}
