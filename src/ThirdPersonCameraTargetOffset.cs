/*
 * Shifts the camera target forward and up by movement amount, first scaling that amount by a curve
 * sampled at the camera's normalized pitch.
 */
using Godot;

namespace Welnevio
{
  [Tool,GlobalClass]
  public partial class ThirdPersonCameraTargetOffset:CameraTargetOffset
  {
    [Export]
    public ThirdPersonCamera thirdPersonCamera;

    [Export]
    public Curve pitchMultiply;
    public override void SetMovingForward( float movingForward )
    {
      // If the curve or camera is unset, movingForward is used as given.
      if ( pitchMultiply != null && thirdPersonCamera != null )
      {
        var pitch = thirdPersonCamera.settings.GetNormalizedPitch( thirdPersonCamera.pitch );

        var multiply = pitchMultiply.Sample( pitch );

        movingForward *= multiply;
      }

      // For example, movingForward 0.8 with multiply 0.5 gives 0.4, so Z and Y land 40% of the way
      // from min to max.
      nextZ = Mathf.Lerp( cameraTargetMinOffsetZ, cameraTargetMaxOffsetZ, movingForward );
      nextY = Mathf.Lerp( cameraTargetMinOffsetY, cameraTargetMaxOffsetY, movingForward );
    }
  }
}
