namespace Welnevio
{
  /// <summary>
  /// Shared declarations of the screen textures. Being single objects, repeated uses of one of them
  /// in a phase are merged into one declaration when the shader is assembled.
  /// </summary>
  public static class BuiltInTextureShaderCode
  {
    public static readonly ShaderCode Depth = new StringShaderCode( ShaderGenerationModule.DepthTextureUniform() + "\n" );
  }
}
