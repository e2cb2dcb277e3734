/*
 * Base for masks: subclasses return shader code per phase, or null when contributing nothing.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  [Tool][GlobalClass]
  public abstract partial class SpatialMask: ShaderGenerationModule
  {
    public abstract List<ShaderCode> GetMaskCode( ShaderGenerationContext context, string maskContextName, string maskTemporary );
  }

  
}
