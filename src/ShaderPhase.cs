namespace Welnevio
{
  /// <summary>
  /// In the order the sections appear in a generated shader.
  /// </summary>
  public enum ShaderPhase
  {
    RenderMode,
    Includes,
    Variables,
    Vertex,
    Fragment
  }
}
