/*
 * Shader code held as a fixed string, returned unchanged by GetCode.
 */
namespace Welnevio
{
  public class StringShaderCode:ShaderCode
  {
    public string code;

    public StringShaderCode( string code )
    {
      this.code = code;
    }

    public override string GetCode()
    {
      return code;
    }
  }
}
