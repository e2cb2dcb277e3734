/*
 * Filters icons down to those that the most recently used device, read from the unique
 * SensorManager, can show.
 */
using System.Collections.Concurrent;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
public partial class LastActiveDeviceFilter:DeviceFilter{
    public override bool BelongsToDevice( InputIcon icon ){ 
        
        var sensorManager = Unique<SensorManager>.Get();

        // Without a manager or a last active device, every icon is rejected.
        if( sensorManager == null ){
            Nodes.LogInfo( this, "No SensorManager" );
            return false;
        }

        var device = sensorManager.lastActiveDevice;
        if( device == null ){ return false; }

        return device.ContainsIcon( icon );

     } 
}
