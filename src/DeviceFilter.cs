/*
 * Resource base for filters that decide whether an input icon belongs to a device.
 */
using System.Collections.Concurrent;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
public partial class DeviceFilter:Resource{
    public virtual bool BelongsToDevice( InputIcon icon ){ return true; } 
}
