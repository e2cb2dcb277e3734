/*
 * Top-level module that collects shader code from every non-null mask variable and returns it as
 * variants, or null when the array is null or holds no variables.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welnevio
{
  [Tool][GlobalClass]
  public partial class SpatialMasksModule: ShaderGenerationModule
  {
    [Export]
    public SpatialMaskVariable[] maskVariables = System.Array.Empty<SpatialMaskVariable>();
    
    public override List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
      if ( maskVariables == null )
      {
        return null;
      }

      var variables = Lists.FilterNulls( maskVariables.ToList() );

      if ( variables.Count == 0 )
      {
        return null;
      }
      
      var code = new List<ShaderCode>();

      variables.ForEach
      (
        v =>
        {
          // The masks' own uniform groups become subgroups of "Masks" (Masks.<group>).
          v.uniformGroup = "Masks";
          // The group must be assigned before generating, because the variable passes it down to
          // its masks.
          var maskCode = v.GetShaderCode( context );

          if ( maskCode == null )
          {
            return;
          }

          Lists.Add( code, maskCode );
        }
      );

      return ToVariants( code );
    }
  }
}
