/*
 * Abstract base for modules that rewrite a UV target; UVChannel calls ModifyUV after its source.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public abstract partial class UVModifier:ShaderGenerationModule
  {
    public abstract List<ShaderCode> ModifyUV( ShaderGenerationContext context, string uvTarget );
  }
}
