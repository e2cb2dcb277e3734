/*
 * Exposes a mask as one float uniform limited to the min-max range, and assigns that uniform to
 * the mask variable in the fragment phase.
 */
using Godot;
using System;
using System.Collections.Generic;
using static Godot.Mathf;

namespace Welnevio;
[Tool, GlobalClass]
public partial class ValueMask:SpatialMask
{
    [Export]
    public string name = "ValueMask";
    [Export]
    public float defaultValue = 0.5f;
    [Export]
    public float min = 0.0f;
    [Export]
    public float max = 1.0f;

    public override 
    List<ShaderCode>
    GetMaskCode( ShaderGenerationContext context, String contextName, String maskName )
    {
      if ( context.phase == ShaderPhase.Variables )
      {
        // The group label puts a dot between the context and the mask name, but the uniform joins
        // them without one, e.g. Base.ValueMask versus BaseValueMask.
        var name = contextName + "." + this.name;
        return AsUniformGroup( name, ShaderGenerationModule.Uniform( contextName + this.name, defaultValue, min, max ) );
      }

      if ( context.isFragmentPhase )
      {
          return ShaderGenerationModule.ToCode( RegexUtility.Indent( $"{maskName} = { contextName }{name};" + "\n", "    ", true ) );
      }

      return null;
    }
}
