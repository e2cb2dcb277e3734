/*
 * Three coordinate spaces to choose from: object, world and view.
 */
namespace Welnevio
{
  public enum VertexTransformSpace
  {
    Object,
    World,
    View
  }
}
