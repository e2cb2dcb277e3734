using Godot;

namespace Welnevio
{
  public static class Cameras
  {
    /// <summary>
    /// Pixels per metre on screen for a surface facing the camera at the distance: the screen
    /// height in pixels over the height in metres that the vertical field of view spans there.
    /// </summary>
    public static float ComputePixelDensityVertical( float fovDegrees, float distance, Vector2 screenSize )
    {
      var visibleHeight = 2f * distance * Mathf.Tan( Mathf.DegToRad( fovDegrees ) / 2f );
      return screenSize.Y / visibleHeight;
    }
  }
}
