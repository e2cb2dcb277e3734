using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
  /// <summary>
  /// Holds the modules of a spatial shader. The tool button runs every module phase by phase,
  /// sorts their code into the sections of the shader and saves it as a .gdshader file.
  /// </summary>
  [Tool]
  [GlobalClass]
  public partial class ShaderGenerator:Resource
  {
    [Export]
    public ShaderGenerationModule[] modules = new ShaderGenerationModule[0];

    [Export( PropertyHint.SaveFile, "*.gdshader" )]
    public string shaderPath;

    [ExportToolButton( "Generate Shader" )]
    public Callable GenerateShaderButton => Callable.From( GenerateShader );

    void GenerateShader()
    {
      var shader = ResourceLoader.Exists( shaderPath ) ? ResourceLoader.Load<Shader>( shaderPath ) : new Shader();
      shader.Code = GetShaderCode();
      ResourceSaver.Save( shader, shaderPath );
    }

    string GetShaderCode()
    {
      var code = "shader_type spatial;\n";

      var renderModes = GetPhaseCode( ShaderPhase.RenderMode ).FindAll( r => r.Trim() != "" );

      if ( renderModes.Count > 0 )
      {
        code += "render_mode " + string.Join( ", ", renderModes ) + ";\n";
      }

      code += "\n" + string.Join( "\n", GetPhaseCode( ShaderPhase.Includes ) ) + "\n";
      code += "\n" + string.Join( "\n", GetPhaseCode( ShaderPhase.Variables ) ) + "\n";
      code += "\nvoid vertex()\n{\n" + string.Join( "\n", GetPhaseCode( ShaderPhase.Vertex ) ) + "\n}\n";
      code += "\nvoid fragment()\n{\n" + string.Join( "\n", GetPhaseCode( ShaderPhase.Fragment ) ) + "\n}\n";

      return code;
    }

    /// <summary>
    /// The code of every module for one phase, in module order. A sortable piece that repeats an
    /// earlier one is left out: the same object (like a shared built-in texture declaration), or in
    /// the includes phase the same text. Of several variants a module returns, the first is used.
    /// </summary>
    List<string> GetPhaseCode( ShaderPhase phase )
    {
      var context = new ShaderGenerationContext{ phase = phase };
      var lines = new List<string>();
      var emitted = new HashSet<object>();

      Array.ForEach( modules, m =>
      {
        if ( m == null )
        {
          return;
        }

        var variants = m.GetVariants( context );

        if ( variants == null || variants.Count == 0 || variants[ 0 ].shaderCode == null )
        {
          return;
        }

        var sortable = m.CodeIsSortable( phase );

        variants[ 0 ].shaderCode.ForEach( c =>
        {
          if ( c == null )
          {
            return;
          }

          var text = c.GetCode();
          object key = ShaderPhase.Includes == phase ? text : c;

          if ( sortable && c.sortableCode && ! emitted.Add( key ) )
          {
            return;
          }

          lines.Add( text );
        });
      });

      return lines;
    }
  }
}
