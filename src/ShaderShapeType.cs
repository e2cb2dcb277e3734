/*
 * The shape kinds a ShaderShape3DDefinition can describe through its parameters.
 */
namespace Welnevio
{
  public enum ShaderShapeType
  {
    Point,
    Sphere,
    Box,
    RoundBox,
    Line,
    Capsule,
    RoundCone,
    Triangle,
    Quad
  }
}
