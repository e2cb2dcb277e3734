/*
 * Tracks a resource-based input sensor's state from one update to the next. ProcessSensor copies
 * the current active flag into the previous one, then calls the virtual UpdateValue, which does
 * nothing here and sets new state through SetBoolValue or SetFloatValue. The edge properties
 * compare those two flags, so isDown and isUp stay true until the next ProcessSensor call.
 * SensorEvent wraps one sensor, forwards its queries and adds a cancel flag. EditableSensorEvent
 * sets the wrapped sensor and clears that flag.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/Sensor.svg")]
[Tool]
public partial class Sensor:Resource
{
    [Export]
    public LocaleText name;
    [Export]
    public LocaleText info;

    [Export]
    public bool continous;

    protected float _value;
    protected bool _wasActive;
    protected bool _active;
    protected bool _consumed;

    /// <summary>
    /// Float values strictly above this count as active, so 0.5 stays inactive and 0.51 is active.
    /// </summary>
    protected float _activeTreshold = 0.5f;
    

    public void ProcessSensor( SensorRunner runner, float delta )
    {
        // Saved before UpdateValue so the edge properties compare the new state with the previous
        // one. Copying afterwards would make both flags equal, and isDown and isUp would never be
        // true.
        _wasActive = _active;
        UpdateValue();
    }

    public bool isDown
    {
        get
        {
            return ! _wasActive && _active;
        }
    }

    public bool isUp
    {
        get
        {
            return _wasActive && ! _active;
        }
    }

    public bool isHold
    {
        get
        {
            return _active;
        }
    }

    public bool wasActive
    {
        get
        {
            return _wasActive;
        }
    }

    public bool isActive
    {
        get
        {
            return _active;;
        }
    }

    public float value
    {
        get
        {
            return _value;
        }
    }

    /// <summary>
    /// Defaults to a single device with id 0.
    /// </summary>
    public virtual int deviceID
    {
        get
        {
            return 0;
        }
    }

    public virtual bool isMultiDevice
    {
        get
        {
            return false;
        }
    }


    /// <summary>
    /// The device argument is ignored here, and each per-device query returns the single shared
    /// state.
    /// </summary>
    public virtual float GetValue( int device )
    {
        return value;
    }

    public virtual bool IsDown( int device )
    {
        return isDown;
    }

    public virtual bool IsUp( int device )
    {
        return isUp;
    }

    public virtual bool WasActive( int device )
    {
        return wasActive;
    }

    public virtual bool IsActive( int device )
    {
        return isActive;
    }

    /// <summary>
    /// Set by Consume and cleared by every SetBoolValue or SetFloatValue call, so a consumption
    /// lasts only until the next value update.
    /// </summary>
    public bool consumed
    {
        get
        {
            return _consumed;
        }
    }

    public void Consume()
    {
        _consumed = true;
    }

    protected virtual void UpdateValue()
    {

    }

    protected void SetBoolValue( bool activeState )
    {
        _active = activeState;
        // Booleans map to 1 or 0, so value also reads sensibly for on/off sensors.
        _value = activeState ? 1 : 0;
        _consumed = false;
    }



    protected void SetFloatValue( float value )
    {
        _value = value;
        _active = value > _activeTreshold;
        _consumed = false;
    }

    public virtual List<InputIcon> GetInputIcons()
    {
        return new List<InputIcon>();
    }

    /// <summary>
    /// Passes this sensor and the device index to the instance returned by
    /// Unique&lt;SensorManager&gt;.Get. Does nothing when that returns null.
    /// </summary>
    protected void UpdateSensorUsage( int index = 0 )
    {
        var sensorManager = Unique<SensorManager>.Get();

        if( sensorManager == null )
        {
            return;
        }

        sensorManager.UpdateLastActiveDevice( this, index );
    }
}

/// <summary>
/// Each query forwards to _sensor, so a SensorEvent whose sensor was never set throws a
/// NullReferenceException on access.
/// </summary>
public class SensorEvent
{
    protected Sensor _sensor;
    protected bool _cancelled;

    public Sensor sensor
    {
        get
        {
            return _sensor;
        }
    }

    public bool cancelled
    {
        get
        {
            return _cancelled;
        }
    }

    public void Cancel()
    {
        _cancelled = true;
    }

    public bool isDown
    {
        get
        {
            return _sensor.isDown;
        }
    }

    public bool isUp
    {
        get
        {
            return _sensor.isUp;
        }
    }

    public bool wasActive
    {
        get
        {
            return _sensor.wasActive;
        }
    }

    public bool isActive
    {
        get
        {
            return _sensor.isActive;
        }
    }

    public bool isHold
    {
        get
        {
            return _sensor.isHold;
        }
    }


    public virtual float GetValue( int device )
    {
        return _sensor.GetValue( device );

    }

    public virtual bool IsDown( int device )
    {
        return _sensor.IsDown( device ); 
    }

    public virtual bool IsUp( int device )
    {
        return _sensor.IsUp( device ); 
    }
    public virtual bool WasActive( int device )
    {
        return _sensor.WasActive( device ); 
    }
    
    public virtual bool IsActive( int device )
    {
        return _sensor.IsActive( device ); 
    }

    public float value
    {
        get
        {
            return _sensor.value;
        }
    }

    public bool IsSensor( Sensor s )
    {
        return _sensor == s;
    }

    /// <summary>
    /// Combines the identity and edge checks, and returns false for any sensor other than the
    /// wrapped one.
    /// </summary>
    public bool IsDown( Sensor s )
    {
        return IsSensor( s ) && isDown;
    }

    public bool IsUp( Sensor s )
    {
        return IsSensor( s ) && isUp;
    }

    public bool IsHold( Sensor s )
    {
        return IsSensor( s ) && isHold;
    }
}

public class EditableSensorEvent:SensorEvent
{
    public EditableSensorEvent( Sensor sensor )
    {
        _sensor = sensor;
    }

    /// <summary>
    /// Clears only the cancel flag and keeps the sensor reference, so one event object can be
    /// reused.
    /// </summary>
    public void Reset()
    {
        _cancelled = false;
    }
}
