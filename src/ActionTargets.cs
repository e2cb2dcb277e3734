namespace Welnevio
{
  /// <summary>
  /// Imported with "using static" by the camera actions (PlayCameraEffect, ScreenShake), which use
  /// none of its members; it holds none.
  /// </summary>
  public static class ActionTargets
  {
  }
}
