/*
 * Serves as an editor resource holding third-person camera tuning: smoothing for target follow,
 * yaw and pitch, a camera offset, yaw and pitch speeds, pitch limits, and a curve plus scale for
 * distance against pitch. GetNormalizedPitch converts a raw pitch using the minPitch and maxPitch
 * limits, and GetActiveDeviceData picks per-device settings for the device the SensorManager
 * singleton last saw used.
 */
using Godot;
using System;

namespace Welnevio
{
  [Tool,GlobalClass, Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
  public partial class ThirdPersonCameraSettings:Resource
  {
    [Export]
    public Smoothing targetFollowSmoothing = new FrameSmoothing();

    [Export]
    public Vector3 offset = Vector3.Zero;

    [Export]
    public Smoothing yawSmoothing = new FrameSmoothing();

    [Export]
    public Smoothing pitchSmoothing = new FrameSmoothing();

    [Export]
    public ThirdPersonCameraData[] deviceData = new ThirdPersonCameraData[]{};

    [ExportGroup( "Yaw" )]
    [Export]
    public float yawSpeed = 1.0f;

    [ExportGroup( "Pitch" )]
    [Export]
    public float relativePitchSpeed = 1.0f;
    
    [Export]
    public float minPitch = -10.0f;
    
    [Export]
    public float maxPitch =  80.0f;

    [ExportGroup( "Distance" )]
    [Export]
    public Curve distanceForPitch = MathX.Curve( 1.0f, 1.0f, 0.0f, 1.0f, 0.0f, 1.0f );

    [Export]
    public float distanceScale = 1.0f;

    public float GetNormalizedPitch( float pitch )
    {
      return MathX.Normalize( pitch, minPitch, maxPitch );
    }

    public ThirdPersonCameraData GetActiveDeviceData()
    {
      var sensorManager = Unique< SensorManager >.Get();
      var device = sensorManager.lastActiveDevice;

      // Looks for an entry whose deviceSelector selects the last active device.
      var data = Arrays.FindNonNull( deviceData, ( d ) => { return d.deviceSelector.Selects( device );} );
      
      // With no match, the first entry is the default, so deviceData needs at least one entry.
      if ( data == null )
      {
        return deviceData[ 0 ];
      }

      return data;
    }
  }
}
