using System.Collections.Generic;

namespace Welnevio;

/// <summary>
/// Drives one sensor each frame and hands its state to the registered listeners.
/// </summary>
public class SensorRunner
{
    public Sensor sensor;
    public List<SensorInputHandler> listeners = new List<SensorInputHandler>();

    EditableSensorEvent _sensorEvent;

    public SensorRunner( Sensor sensor )
    {
        this.sensor = sensor;
        _sensorEvent = new EditableSensorEvent( sensor );
    }

    public void Update( float delta )
    {
        sensor.ProcessSensor( this, delta );

        if ( listeners.Count == 0 )
        {
            return;
        }

        // Listeners hear a sensor while it is active and on the frame it is released; continuous
        // sensors are reported every frame.
        if ( ! sensor.continous && ! sensor.isActive && ! sensor.wasActive )
        {
            return;
        }

        _sensorEvent.Reset();

        // A copy, so handlers may unregister themselves while the event is delivered. A cancelled
        // event is not passed on to the remaining listeners.
        var currentListeners = listeners.ToArray();

        for ( int i = 0; i < currentListeners.Length && ! _sensorEvent.cancelled; i++ )
        {
            currentListeners[ i ]._OnSensor( _sensorEvent );
        }
    }
}
