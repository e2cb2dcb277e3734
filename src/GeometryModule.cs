/*
 * Gathers geometry code from every non-null modifier in array order, puts each modifier in the
 * Geometry uniform group, and turns the combined code into shader variants.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;


[Tool, GlobalClass]
public partial class GeometryModule:ShaderGenerationModule
{
  [Export]
  public GeometryModifier[] modifiers = new GeometryModifier[]{ };

  public override List< ShaderVariant > GetVariants( ShaderGenerationContext context )
  {
    var codeElements = new List<ShaderCode>();
    
    var allModifiers = Lists.FilterNulls( Lists.From( this.modifiers ) );
    
    allModifiers.ForEach
    (
      m => 
      {
        // Position among matching modifiers: for [A, B, A2] where A and A2 match, A gets index 0
        // and A2 gets index 1.
        int index = Lists.Filter( allModifiers, l => l.IsSameType( m ) ).IndexOf( m );
        m.uniformGroup = "Geometry";

        var c = m.GetGeometryCode( context, index );

        if( c == null )
        { return; }

        codeElements.AddRange( c );
      }
    );

    return ShaderGenerationModule.ToVariants( codeElements );
  }
}
