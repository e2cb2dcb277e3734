/*
 * Holds an editable array of sensors as a resource, empty by default.
 */
using Godot;

namespace Welnevio;

[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/SensorGroup.svg")]
[Tool]
public partial class SensorGroup:Resource
{
    [Export]
    public Sensor[] sensors = new Sensor[ 0 ];
}
