/*
 * Combines several mask values into one float. In the fragment phase each mask gets its own float,
 * initialized to 0.0 and filled inside a brace block by that mask's code. A single declaration
 * then joins them by sum, by product or by a custom expression.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
  public enum SpatialMaskFormulaType
  {
    Multiply, Add, Custom
  }

  public static class SpatialMaskFormulaTypeUtility
  {
    public static string GetCombiningCode
    (
      SpatialMaskFormulaType maskFormula,
      string customMaskFormula,
      string combinedMaskName,
      string contextPrefix,
      int numMasks
    )
    {
      var formula = $"float { combinedMaskName } = ";
      
      // With no masks the combined value is 1.0, leaving whatever it scales unchanged.
      if ( numMasks == 0 )
      {
        formula += $"1.0";
        return formula;
      };

      if ( SpatialMaskFormulaType.Add == maskFormula || maskFormula == SpatialMaskFormulaType.Multiply )
      {
        string operation = SpatialMaskFormulaType.Add == maskFormula ? " + " : " * ";

        // With prefix "mask" and three masks, Multiply yields "float mask = maskMask0 * maskMask1
        // * maskMask2".
        for ( int i = 0; i < numMasks; i++ )
        {
          var maskName = $"{contextPrefix}Mask{ i }";

          formula += maskName;

          if ( i != numMasks - 1 )
          {
            formula += operation;
          }
        } 

        return formula;
      }

      var maskFormulaCode = customMaskFormula ?? "";

      for ( int i = 0; i < numMasks; i++ )
      {
        var maskName = $"{contextPrefix}Mask{ i }";
         
        // Placeholders _m0_, _m1_ and so on map by index to mask names, and the trailing
        // underscore keeps _m1_ from matching inside _m10_, so "_m0_ * (1.0 - _m1_)" becomes
        // "maskMask0 * (1.0 - maskMask1)".
        maskFormulaCode = maskFormulaCode.Replace( "_m" + i + "_", maskName );
      } 

      formula += maskFormulaCode;

      return formula;

    }


    public static List<ShaderCode> GetFragmentMaskCode
    ( 
      ShaderGenerationContext context,
      SpatialMaskFormulaType type, 
      string formula,
      SpatialMask[] masks,
      string contextPrefix,
      string combinedMaskName
    )
    {
      var code = new List<ShaderCode>();

      int maskIndex = 0;

      Arrays.ForEach
      ( 
        masks,
        ( m) =>
        {
          string maskName = $"{contextPrefix}Mask{ maskIndex }";
          
          Lists.Add( code, ShaderGenerationModule.ToCode( $"  float { maskName } = 0.0;\n" ) );
          
          // The braces scope any locals a mask declares, so masks sharing a prefix do not clash.
          Lists.Add( code, ShaderGenerationModule.ToCode( $"  {{\n" ) );

          var maskCode = m.GetMaskCode( context, contextPrefix, maskName );

          if ( maskCode != null )
          {
            Lists.Add( code, maskCode );
          }

          Lists.Add( code, ShaderGenerationModule.ToCode( $"  }}\n" ) );

          maskIndex ++;
        }
      );

      string combiningFormula = GetCombiningCode( type, formula, combinedMaskName, contextPrefix, masks.Length );

      combiningFormula += ";\n";
      
      Lists.Add( code, ShaderGenerationModule.ToCode( RegexUtility.Indent( combiningFormula, "  ", true ) ) );

      return code;
    }
  }
}
