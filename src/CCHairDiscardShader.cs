namespace Welnevio
{
  /// <summary>
  /// The alpha-discard hair shader is CCHair.gdshader, so the discard material uses its shader and
  /// names.
  /// </summary>
  public class CCHairDiscardShader:CCHairShader
  {
  }
}
