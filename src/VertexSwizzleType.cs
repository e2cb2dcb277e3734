namespace Welnevio
{
  /// <summary>
  /// The lower-cased name is the swizzle that picks the two coordinates.
  /// </summary>
  public enum VertexSwizzleType
  {
    XY,
    XZ,
    YZ
  }
}
