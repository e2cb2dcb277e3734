/*
 * Base for modules that write the code assigning a named varying, given the current generation
 * context.
 */
namespace Welnevio
{
  using Godot;
  using System.Collections.Generic;

  [Tool,GlobalClass]
  public abstract partial class SpatialVaryingSource:ShaderGenerationModule
  {
    public abstract List<ShaderCode> GetVaryingSource( ShaderGenerationContext context, string varyingName );
  }
}
