/*
 * Writes the exported constant into the mask variable during the fragment phase; every other phase
 * returns null, so it declares no uniforms or includes.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  [Tool][GlobalClass]
  public partial class ConstantMask: SpatialMask
  {
    [Export]
    public float constantValue = 0.5f;

    public override List<ShaderCode> GetMaskCode( ShaderGenerationContext context, string contextName, string maskName  )
    {
      if ( context.isFragmentPhase )
      {
        return ToCode( RegexUtility.Indent( $"{ maskName } = { constantValue._G() };\n", "    ", true ) );
      }

      return null;
    }
  }
}
