using Godot;

namespace Welnevio;

/// <summary>
/// A sensor that reads raw input events; the SensorManager hands every event from its _Input to
/// it.
/// </summary>
public interface iOnInputSensor
{
    void _Input( InputEvent inputEvent );
}
