/*
 * Each instance carries one variable name. The three subsurface transmittance outputs are
 * predefined as shared static instances, and other names can be wrapped through the constructor.
 */
namespace Welnevio
{
  /// <summary>
  /// Built-in output variables of Godot's spatial fragment function.
  /// </summary>
  public class ShaderCodeVariable
  {
    public static readonly ShaderCodeVariable SSS_TRANSMITTANCE_COLOR = new ShaderCodeVariable( "SSS_TRANSMITTANCE_COLOR" );
    public static readonly ShaderCodeVariable SSS_TRANSMITTANCE_DEPTH = new ShaderCodeVariable( "SSS_TRANSMITTANCE_DEPTH" );
    public static readonly ShaderCodeVariable SSS_TRANSMITTANCE_BOOST = new ShaderCodeVariable( "SSS_TRANSMITTANCE_BOOST" );

    /// <summary>
    /// The variable's name exactly as written in shader code.
    /// </summary>
    public string variableName;

    public ShaderCodeVariable( string variableName )
    {
      this.variableName = variableName;
    }
  }
}
