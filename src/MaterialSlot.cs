namespace Welnevio
{
  /// <summary>
  /// The places a mesh node takes a material from.
  /// </summary>
  public enum MaterialSlot
  {
    None,
    MeshSurface,
    MeshSurfaceOverride,
    Override,
    Overlay
  }
}
