/*
 * Scales, offsets and scrolls a UV target. In the variables phase it declares one uniform per
 * enabled property, grouped under the target name. In the vertex phase it rewrites the target
 * using those uniforms. Other phases get null.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class UVScaleOffset:UVModifier
  {
    [Export]
    public bool uvScale = true;

    [Export]
    public bool uvUniScale = false;

    [Export]
    public bool uvOffset = true;

    [Export]
    public bool uvScrolling = true;


    public override List<ShaderCode> ModifyUV( ShaderGenerationContext context, string uvTarget )
    {
      // The properties are rebuilt from the target name on each call, so the names declared as
      // uniforms match those used in the vertex line.
      Vector2Property scale = ( uvScale ) ? Vector2Property.Create( uvTarget + "_scale", Vector2.One) : null;
      FloatProperty uniScale = ( uvUniScale ) ? FloatProperty.Create( uvTarget + "_scaleAll", 1.0f) : null;
      Vector2Property offset = ( uvOffset ) ?Vector2Property.Create( uvTarget + "_offset", Vector2.Zero) : null;
      Vector2Property scrolling = ( uvScrolling ) ? Vector2Property.Create( uvTarget + "_scrolling", Vector2.Zero) : null;

      if( context.phase == ShaderPhase.Variables )
      {
        List<string> lines = new List<string>();

        Lists.FilterNulls( Lists.From<ShaderProperty>( scale, uniScale, offset, scrolling ) ).ForEach
        (
          p => lines.Add( UniformFor( p ) +  "\n")
        );

        return AsUniformGroup
        (
          uvTarget,
          Lists.Join( lines, "" )
        );
      }
      else
      if( context.phase == ShaderPhase.Vertex )
      {
        // With every option but uvUniScale on, this yields target = target * scale + offset + TIME
        // * scrolling. The offset is therefore not scaled, and scrolling grows with shader time.
        string mod = uvTarget + " = " + uvTarget;

        if( scale != null )
        {
          mod += " * "+scale.name;
        }
        
        if( uniScale != null )
        {
          mod += " * "+uniScale.name;
        }
        
        if( offset != null )
        {
          mod += " + "+offset.name;
        }
        
        if( scrolling != null )
        {
          mod += " + TIME * "+scrolling.name;
        }

        mod += ";\n";

        return ToUnsortableCode
        (
          RegexUtility.Indent( mod, "  ", true )
        );

      }

      return null;
    }
  }
}
