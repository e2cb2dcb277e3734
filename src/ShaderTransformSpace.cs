namespace Welnevio
{
  /// <summary>
  /// In the order a point passes through them on its way to the screen.
  /// </summary>
  public enum ShaderTransformSpace
  {
    Object,
    World,
    View,
    Clip
  }
}
