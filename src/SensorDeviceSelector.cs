/*
 * Abstract resource whose subclasses decide, through Selects, whether a given sensor device is
 * chosen.
 */
using System.Collections.Concurrent;
using Godot;


namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
public abstract partial class SensorDeviceSelector:Resource{
    public abstract bool Selects( SensorDevice sensorDevice );
}
