/*
 * Collects shader variants from each configured varying variable and merges them into one list
 * through ShaderVariant.CombineVariants.
 */
namespace Welnevio
{
  using Godot;
  using System.Collections.Generic;

  [Tool, GlobalClass]
  public partial class SpatialVarying:ShaderGenerationModule
  {
    [Export] public SpatialVaryingVariable[] variables = new SpatialVaryingVariable[]{};
    
    public override  List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
      List<ShaderVariant> allVariants = new List<ShaderVariant>();

      Arrays.ForEach( variables, (v) => 
      {
        var variants = v.GetVariants( context );

        // A null result is skipped, leaving the accumulated variants unchanged; with no variables
        // the result is an empty list.
        if ( variants == null )
        {
          return;
        }

        allVariants = ShaderVariant.CombineVariants( allVariants, variants );  
      });

      return allVariants;
    }
  }
}
