/*
 * Assigns the verbatim expression in maskReference to the mask variable in the fragment phase,
 * letting a mask reuse a value named by that expression.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  [Tool][GlobalClass]
  public partial class MaskReference: SpatialMask
  {
    [Export]
    public string maskReference;

    public override List<ShaderCode> GetMaskCode( ShaderGenerationContext context, string contextName, string maskName )
    {
      if ( context.isFragmentPhase )
      {
        return ToCode( RegexUtility.Indent( $"{ maskName } = { maskReference };\n", "    ", true ) );
      }

      return null;
    }
  }
}
