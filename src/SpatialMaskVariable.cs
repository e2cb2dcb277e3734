/*
 * Holds one named combined mask and its list of masks. In the fragment phase it delegates to the
 * combining utility, using its name as both prefix and result. In other phases it gathers each
 * mask's code, first copying its own uniform group onto every mask so their uniforms land there.
 */
using Godot;
using System;
using System.Collections.Generic;
using Godot.Collections;

namespace Welnevio
{
  [Tool][GlobalClass]
  public partial class SpatialMaskVariable: ShaderGenerationModule
  {
    [Export]
    public string maskName = "mask";

    [Export]
    public SpatialMaskFormulaType maskFormulaType;

    [Export]
    public string customMaskFormula;
    

    [Export]
    public SpatialMask[] masks = System.Array.Empty<SpatialMask>();
    

    public List<ShaderCode> GetShaderCode( ShaderGenerationContext context )
    {
      var combinedMaskName = maskName;
      
      if ( context.isFragmentPhase )
      {
        return SpatialMaskFormulaTypeUtility.GetFragmentMaskCode
        ( 
          context, 
          maskFormulaType,  
          customMaskFormula, 
          masks, 
          combinedMaskName,
          maskName
        );
      }

      var code = new List<ShaderCode>();
     
      Arrays.ForEach( masks, m => 
      {
        m.uniformGroup = uniformGroup;
        var maskCode = m.GetMaskCode( context, maskName, maskName );

        // Masks return null for phases they ignore; those are skipped.
        if ( maskCode == null )
        {
          return;
        }

        Lists.Add( code, maskCode );
      });

      return code;
    }
    
  }
}
