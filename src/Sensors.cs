namespace Welnevio;

public static class Sensors
{
    /// <summary>
    /// True on the frame the sensor becomes active; an unassigned sensor is never down.
    /// </summary>
    public static bool IsDown( Sensor sensor )
    {
        return sensor != null && sensor.isDown;
    }
}
