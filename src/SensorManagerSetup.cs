using Godot;

namespace Welnevio;

/// <summary>
/// Placed by the main preset: when the game starts and the scene holds no SensorManager yet, it
/// adds one as its child, which then initializes itself on ready.
/// </summary>
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorManager.svg")]
public partial class SensorManagerSetup:Node
{
    public override void _Ready()
    {
        if ( Engine.IsEditorHint() || Unique<SensorManager>.Get( this ) != null )
        {
            return;
        }

        Nodes.CreateChild<SensorManager>( this, "Sensor Manager" );
    }
}
