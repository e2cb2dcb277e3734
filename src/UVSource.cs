/*
 * Abstract base for modules producing a UV value into a target; UVChannel passes offsetIndex 0.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public abstract partial class UVSource:ShaderGenerationModule
  {
    public abstract List<ShaderCode> GetUV( ShaderGenerationContext context, string target, int offsetIndex );
  }
}
