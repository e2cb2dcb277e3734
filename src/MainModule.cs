/*
 * Adds the standard manager nodes and a camera group under the preset root, and does so only in
 * the Process pass. Each exported flag switches one node on or off. Camera nodes are created under
 * a shared Camera Setup node. When the camera manager is created, it is linked to the world
 * environment, the main camera and the debug camera if those are also enabled.
 */
using Godot;
using System;
using System.Threading.Tasks;

namespace Welnevio;


[Tool]
[GlobalClass]
public partial class MainModule:PresetModule
{
    [ExportGroup("Basic")]
    [Export] public bool localeManager = true;
    [Export] public bool sensorManager = true;
    [Export] public bool timeLineManager = true;
    [Export] public bool audioManager = true;
    [Export] public bool renderingManager = true;

    [ExportGroup("Camera")]
    [Export] public bool cameraManager = true;
    [Export] public bool mainCamera = true;
    [Export] public bool debugEditorCamera = true;
    [Export] public bool worldEnvironment = true;

    public async Task ProcessPass( PresetContext context )
    {
        // All other passes return at once, so one Create run adds these nodes once.
        if ( PresetPass.Process != context.pass )
        {
            return;
        }

        CreateBasic(context);
        CreateCamera(context);
    }

    private void CreateBasic( PresetContext context )
    {
        var root = context.root;

        if ( localeManager )
        {
            Nodes.CreateChild< LocaleManager > ( root, "Locale Manager");
        }

        if ( sensorManager )
        { 
            Nodes.CreateChild< SensorManagerSetup >( root, "Sensor Manager Setup" );
        }

        if ( timeLineManager )
        {
            var tlm = Nodes.CreateChild< TimeLineManager >( root, "Timeline Manager" );
            // Keeps processing while the tree is paused, so timelines that execute in pause (real
            // time) go on running.
            tlm.ProcessMode = Node.ProcessModeEnum.Always;
            var path = "res://addons/welnevio_action_library/Runtime/Time/TimeLines/";

            // The same two loaded resources fill both named slots and the timeLines array, so the
            // array entries and the slots refer to one instance each.
            var gameTimeTimeline = ResourceLoader.Load< TimeLine >( path + "GameTime.tres" );
            var realTimeTimeline = ResourceLoader.Load< TimeLine >( path + "RealTime.tres" );

            tlm.gametimeTimeline = gameTimeTimeline;
            tlm.realtimeTimeline = realTimeTimeline;

            tlm.timeLines = new TimeLine[]
            {
                gameTimeTimeline,
                realTimeTimeline
            };
        }

        if ( audioManager )
        {
            Nodes.CreateChild< AudioManager >( root, "Audio Manager" );
        }

        if ( renderingManager )
        {
            Nodes.CreateChild< RenderingManager > ( root, "Rendering Manager" );
        }
    }



    private void CreateCamera( PresetContext context )
    {
        // With all four camera flags off, not even the Camera Setup parent node is created.
        if ( !( cameraManager || worldEnvironment || mainCamera || debugEditorCamera ) )
        {
            return;
        }

        var setup = Nodes.CreateChild< CameraSetupIcon > (context.root, "Camera Setup" );

        // Stays null when cameraManager is off; the later steps still create their nodes but skip
        // linking them to a manager.
        CameraManager cm = null;

        if ( cameraManager )
        {    
            cm = Nodes.CreateChild< CameraManager > ( setup, "Camera Manager" );
        }

        if ( worldEnvironment )
        {
            // Created without a name argument, unlike the other nodes here.
            var we = Nodes.CreateChild< WorldEnvironment > ( setup );
            we.Environment = new Godot.Environment();
            // The environment draws its background from a sky that uses a procedural sky material,
            // so a new scene gets a visible sky without any assets.
            we.Environment.BackgroundMode = Godot.Environment.BGMode.Sky;

            we.Environment.Sky = new Godot.Sky();
            we.Environment.Sky.SkyMaterial = new Godot.ProceduralSkyMaterial();

            if ( cm != null )
            {
                cm.worldEnvironment = we;
            }

            // The camera attributes are attached to the environment before their values are set;
            // they are the same object, so the settings still apply.
            var cameraAttributes = new Godot.CameraAttributesPractical();
            we.CameraAttributes = cameraAttributes;

            cameraAttributes.DofBlurNearEnabled = true;
            cameraAttributes.DofBlurNearDistance = 0.2f;
            cameraAttributes.DofBlurNearTransition = 0.1f;

            cameraAttributes.DofBlurAmount = 0.25f;
        }

        if ( mainCamera )
        {
            var cam = Nodes.CreateChild< Camera3D >( setup, "Main Camera" );

            if ( cm != null )
            {
                cm.camera = cam;
            }
        }

        if ( debugEditorCamera )
        {
            var debug = Nodes.CreateChild< EditorCamera >( setup, "Debug Editor Camera" );

            if ( cm != null )
            {
                cm.debugCamera = debug;
                // Pressing F5 switches to the debug camera; the sensor exists only when a camera
                // manager was created to own it.
                cm.debugCameraToggle = new KeySensor() { key = Key.F5 };
            }
        }
    }

    
}
