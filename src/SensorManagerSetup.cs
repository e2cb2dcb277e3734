using Godot;

namespace Welnevio;

/// <summary>
/// Placed by the main preset: when the game starts and the scene holds no SensorManager yet, it
/// adds one as its child and initializes it on entering the tree, before any node's _Ready, so
/// nodes that register for sensors (Grabber) or listen for device changes (UI) in their _Ready
/// find it ready wherever they sit in the scene.
/// </summary>
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/SensorManager.svg")]
public partial class SensorManagerSetup:Node
{
    public override void _EnterTree()
    {
        if ( Engine.IsEditorHint() || Unique<SensorManager>.Get( this ) != null )
        {
            return;
        }

        var manager = Nodes.CreateChild<SensorManager>( this, "Sensor Manager" );
        manager.initializeOnReady = false;
        manager.Initialize();
    }
}
