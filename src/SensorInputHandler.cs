namespace Welnevio;

/// <summary>
/// Receives the events of the sensors it was registered for through SensorManager.Register.
/// </summary>
public interface SensorInputHandler
{
    void _OnSensor( SensorEvent sensorEvent );
}
