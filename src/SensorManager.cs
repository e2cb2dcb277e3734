/*
 * Gathers Sensor objects from exported arrays, sensor groups and reflection scans of the scene
 * tree, wraps each unique one in a SensorRunner updated every frame, and forwards raw input events
 * to sensors that implement iOnInputSensor. It also records which input device last produced
 * input, using per-device time stamps, and raises change notifications when that device changes.
 * Initialize must run first, either from _Ready when initializeOnReady is set or by hand, because
 * Register only attaches handlers to sensors that already have a runner. In the editor every
 * runtime method returns early.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
    [GlobalClass]
    [Icon("res://addons/welnevio_action_library/Icons/SensorManager.svg")]
    [Tool]
    public partial class SensorManager:Node
    {
        /// <summary>
        /// When false, Initialize has to be called explicitly; until then Register finds no runners
        /// and ignores every handler.
        /// </summary>
        [Export]
        public bool initializeOnReady = true;

        [Export]
        public Sensor[] sensors = new Sensor[]{};

        [Export]
        public SensorGroup[] sensorGroups = new SensorGroup[]{};

        /// <summary>
        /// Only gates the per-frame runner updates in _Process; _Input still forwards events to
        /// input sensors when this is false.
        /// </summary>
        [Export]
        public bool processSensors = true;

        [Export]
        public bool autoScan = true;

        [Export]
        public Node[] autoScanForSensors = new Node[]{};

        /// <summary>
        /// When false, keyboard and mouse input are both recorded against the combined
        /// mouseKeyboardDevice, so switching between them never counts as a device change.
        /// </summary>
        [Export]
        public bool separateMouseAndKeyboardTracking = false;

        [Export]
        public SensorDevice initialDevice;

        [Export]
        public Action onActiveDeviceChange;

        /// <summary>
        /// Dispatched with a null payload right after onActiveDeviceChange is triggered, each time
        /// UpdateDevice reports a change.
        /// </summary>
        public readonly EventSlot<Null> _onActiveDeviceChange = new EventSlot<Null>();

        /// <summary>
        /// deviceList and deviceLastInputTimeStamp are parallel arrays: stamp i is the seconds
        /// since Initialize of the latest input from deviceList[i], and UpdateDevice always grows
        /// both together.
        /// </summary>
        [ExportGroup("Read Only")]

        [Export]
        public SensorDevice[] deviceList = new SensorDevice[]{};

        [Export]
        public float[] deviceLastInputTimeStamp = new float[]{};

        /// <summary>
        /// Checks the combined device and both separate ones, so the result holds under either
        /// separateMouseAndKeyboardTracking setting.
        /// </summary>
        public bool isMouseKeyboardLastActive =>
            lastActiveDevice == mouseKeyboardDevice ||
            lastActiveDevice == mouseDevice ||
            lastActiveDevice == keyboardDevice;

        public bool isControllerLastActive =>
            lastActiveDevice is GamePadDevice;

        /// <summary>
        /// Computed on every read as the device with the highest time stamp, for example stamps
        /// [3.2, 7.5] give deviceList[1]; testingLastActiveDevice overrides it, and it is null in
        /// the editor or when the index lookup returns -1.
        /// </summary>
        public SensorDevice lastActiveDevice
        {
            get
            {
                if (Engine.IsEditorHint())
                {
                    return null;
                }
    
                if (testingLastActiveDevice != null)
                {
                    return testingLastActiveDevice;
                }
                
                int maxI = Lists.IndexOfHighestValue(
                    Lists.From(deviceLastInputTimeStamp),
                    t => t
                );
    
                if (maxI == -1)
                {
                    return null;
                }
    
                return deviceList[ maxI ];
            }
        }

        /// <summary>
        /// When set, it replaces the time-stamp lookup in lastActiveDevice entirely.
        /// </summary>
        [ExportGroup("Testing")]

        [Export]
        public SensorDevice testingLastActiveDevice;

        /// <summary>
        /// Only controls whether registratedSensors mirrors the sensors that receive runners; the
        /// runners are created either way.
        /// </summary>
        [Export]
        public bool showRegistratedSensors = true;

        [Export]
        public Sensor[] registratedSensors = new Sensor[]{};

        /// <summary>
        /// Stamps d with the current time, appending it with a 0 stamp first if it is new, then
        /// reports a change only on the first recorded device or when the most recent device
        /// differs from before the stamp.
        /// </summary>
        private void UpdateDevice( SensorDevice d )
        {
            if ( Engine.IsEditorHint() )
            {
                return;
            }

            // Snapshot taken before the stamp so the comparison below can tell whether this input
            // changed the result.
            SensorDevice lastActiveDevice = this.lastActiveDevice;

            int i = Arrays.IndexOf( deviceList, d );

            if ( i == -1 )
            {
                deviceList = Arrays.AddEntry( deviceList, d );
                i = deviceList.Length - 1;

                deviceLastInputTimeStamp = Arrays.AddEntry( deviceLastInputTimeStamp, 0.0f );
            }

            deviceLastInputTimeStamp[ i ] = (float)( DateTime.Now - _startTime ).TotalSeconds;

            // Repeated input from the device that is already most recent ends here without
            // notifications.
            if ( hasDevice && lastActiveDevice == this.lastActiveDevice )
            {
                return;
            }

            hasDevice = true;

            // The pointer is captured only on a change to a mouse device, not on every mouse
            // input.
            if ( confineMouse && DefaultSensorDeviceSelector.IsMouseDevice( this.lastActiveDevice ) )
            {
                Input.MouseMode = Input.MouseModeEnum.Captured;
            }

            Action.Trigger( onActiveDeviceChange );
            _onActiveDeviceChange.DispatchEvent( null );
        }

        /// <summary>
        /// Maps a sensor to a device by testing the keyboard, mouse and gamepad template devices in
        /// that order; the first match wins and sensors in none of them are ignored. index is only
        /// used for gamepads.
        /// </summary>
        public void UpdateLastActiveDevice( Sensor sensor, int index )
        {
            if ( Engine.IsEditorHint() )
            {
                return;
            }

            if ( keyboardDevice.ContainsSensor( sensor ) )
            {
                UpdateDevice(
                    separateMouseAndKeyboardTracking ? keyboardDevice : mouseKeyboardDevice
                );
                
                return;
            }

            if ( mouseDevice.ContainsSensor( sensor ) )
            {
                UpdateDevice( 
                    separateMouseAndKeyboardTracking ? mouseDevice : mouseKeyboardDevice
                );

                return;
            }

            if ( gamePadDevice.ContainsSensor( sensor ) )
            {
                // Reusing the entry with the same index keeps one deviceList slot and time stamp
                // per controller; a new one is named from Input.GetJoyName.
                SensorDevice device = Arrays.Find( deviceList, d => d is GamePadDevice g && g.deviceIndex == index );

                if ( device == null )
                {
                    device = new GamePadDevice(){ deviceIndex = index, deviceName = Input.GetJoyName( index ) };
                }

                UpdateDevice( device );

                return;
            }
        }

        public override void _Ready()
        {
            if ( initializeOnReady )
            {
                Initialize();
            }
        }

        /// <summary>
        /// Resets the start time so all stamps count from here, wires the combined device before
        /// scanning, and records initialDevice so lastActiveDevice has a value before any input
        /// arrives.
        /// </summary>
        public void Initialize()
        {
            _startTime = DateTime.Now;
            
            mouseKeyboardDevice.devices = new SensorDevice[]{ mouseDevice, keyboardDevice };

            CreateRunners();


            if ( initialDevice != null )
            {
                UpdateDevice( initialDevice );
            }
        }

        public override void _Input(InputEvent ev)
        { 
            if ( Engine.IsEditorHint() )
            {
                return;
            }

            // inputers is filled at the end of CreateRunners, so before Initialize no events are
            // forwarded.
            inputers.ForEach( inp => inp._Input( ev ) );
        }

        DateTime _startTime;

        /// <summary>
        /// Becomes true on the first reported device so that first call always notifies even if the
        /// result did not appear to change.
        /// </summary>
        bool hasDevice = false;

        public override void _Process(double delta)
        {
            if ( Engine.IsEditorHint() ||  !processSensors )
            {
                return;
            }

            runners.ForEach
            (
                r => r.Update( (float) delta )
            );
        }

        /// <summary>
        /// One runner per unique sensor, in discovery order; nested sensors get runners before the
        /// sensor that references them.
        /// </summary>
        List<SensorRunner> runners       = new List<SensorRunner>();
        List<iOnInputSensor> inputers = new List<iOnInputSensor>();

        /// <summary>
        /// Filled only after all scanning finishes; Register and Unregister use it to find a
        /// sensor's runner.
        /// </summary>
        Dictionary<Sensor, SensorRunner> sensorToRunner = new Dictionary<Sensor, SensorRunner>();

        /// <summary>
        /// Sensors without a runner and handlers already listening are silently ignored, so
        /// repeated registration adds no duplicates.
        /// </summary>
        public void Register( Sensor s, SensorInputHandler sih )
        {
            if ( Engine.IsEditorHint() )
            {
                return;
            }

            if ( !sensorToRunner.ContainsKey( s ) ) { return; }

            SensorRunner r = sensorToRunner[ s ];

            if ( r.listeners.Contains( sih ) ) { return; }

            r.listeners.Add( sih );
        }

        public void Unregister( Sensor s, SensorInputHandler sih )
        {
            if ( Engine.IsEditorHint() )
            {
                return;
            }

            if ( !sensorToRunner.ContainsKey( s ) ) { return; }

            sensorToRunner[ s ].listeners.Remove( sih );
        }

        /// <summary>
        /// Finds the single SensorManager through Unique; if none exists it logs every node in the
        /// scene and registers nothing. The explicit cast to Node in the log call throws
        /// InvalidCastException when the handler is not a Node.
        /// </summary>
        public static void Register( SensorInputHandler handler, params Sensor[] sensors )
        {
            if ( Engine.IsEditorHint() )
            {
                return;
            }

            SensorManager manager = Unique<SensorManager>.Get();
            
            if ( manager == null )
            {
                Nodes.ForEachInScene<Node>
                (
                    n => Nodes.LogInfo( n )
                );

                return;
            }

            foreach ( Sensor s in sensors )
            {   
                if ( s == null )
                {
                    continue;
                }

                Nodes.LogInfo( handler as Node, "Registrating", HierarchyName.Of( (Node) handler ) );
                manager.Register( s, handler );
            }
        }

        /// <summary>
        /// Does nothing when no manager exists; null sensors are skipped like in Register.
        /// </summary>
        public static void Unregister( SensorInputHandler handler, params Sensor[] sensors )
        {
            if ( Engine.IsEditorHint() )
            {
                return;
            }


            SensorManager manager = Unique<SensorManager>.Get();

            if ( manager == null ) { return; }

            foreach ( Sensor s in sensors )
            {
                if ( s == null )
                {
                    continue;
                }

                Nodes.LogInfo( handler as Node, "Unregistrating" );
                manager.Unregister( s, handler );
            }
        }

        /// <summary>
        /// Template devices used for ContainsSensor checks; the gamepad template is never itself
        /// recorded, only per-index instances are.
        /// </summary>
        KeyboardDevice keyboardDevice = new KeyboardDevice();
        MouseDevice mouseDevice = new MouseDevice();
        GamePadDevice gamePadDevice = new GamePadDevice();
        MultiSensorDevice mouseKeyboardDevice = new MultiSensorDevice();

        /// <summary>
        /// Guards against giving the same sensor two runners when it is reachable by several paths.
        /// </summary>
        HashSet<Sensor> sensorsSet = new HashSet<Sensor>();

        /// <summary>
        /// Scans the sensor's own members before adding it, so for a sensor A holding sensor B the
        /// runner order is B then A; _scannedObjects stops cycles back to A.
        /// </summary>
        private void AddSensor( Sensor s )
        {
            if ( Engine.IsEditorHint() )
            {
                return;
            }

            if ( s == null || sensorsSet.Contains( s ) )
            {
                return;
            }

            AddSensorsFrom( s );

            sensorsSet.Add( s );

            runners.Add( new SensorRunner( s ) );

            if ( showRegistratedSensors )
            {
                registratedSensors = Arrays.AddEntry( registratedSensors, s );
            }
        }

        /// <summary>
        /// Compares the exact runtime type, so a script class deriving from Node3D is still
        /// scanned; the list is rebuilt on every call.
        /// </summary>
        private bool IsIgnoreType( object obj )
        {
            return
            !( new List<Type>
                {
                    typeof( GpuParticles3D )
                    , typeof( MeshInstance3D )
                    , typeof( Node3D )
                    , typeof( CollisionShape3D )
                    , typeof( OmniLight3D )
                    , typeof( DirectionalLight3D )
                    , typeof( WorldEnvironment )
                    , typeof( Area3D )
                    , typeof( CharacterBody3D )
                    , typeof( AudioStreamPlayer3D )
                    , typeof( ReflectionProbe )
                    , typeof( SensorManager )
                    , typeof( SensorManagerSetup )
                }.IndexOf( obj.GetType() ) == -1
                );
        }

        /// <summary>
        /// Each object is scanned at most once, and it is marked before the type check so ignored
        /// objects are remembered too. It collects Sensor and Sensor[] members and recurses into
        /// Resource members; an exception is logged and ends only the scan of that object.
        /// </summary>
        private void AddSensorsFrom( object obj )
        {
            if ( Engine.IsEditorHint() )
            {
                return;
            }

            try
            {
                if ( obj == null || _scannedObjects.Contains( obj ) )
                {
                    return;
                }

                _scannedObjects.Add( obj );

                if ( IsIgnoreType( obj ) )
                {
                    return;
                }

                var variables = ReflectionHelper.GetDataMemberValues<Sensor>( obj );

                if ( variables.Count > 0 )
                {
                    if ( obj is Node n )
                    {
                        Nodes.LogInfo( n, variables );
                    }
                    else
                    if ( obj is Resource r )
                    {
                        Nodes.LogInfo( r, variables );
                    }
                }

                variables.ForEach
                (
                    s => AddSensor( s )
                );

                ReflectionHelper.GetDataMemberValues<Sensor[]>( obj ).ForEach
                (
                    s =>
                    {
                        for ( int i = 0; i < s.Length; i++ )
                        {
                            AddSensor( s[ i ] );
                        }
                    }
                );
                ReflectionHelper.GetDataMemberValues<Godot.Resource>( obj ).ForEach
                (
                    r => AddSensorsFrom( r )
                );
            }
            catch ( Exception e )
            {
                Nodes.LogError( this, e );
            }
        }

        /// <summary>
        /// Order matters for runner order: exported sensors, then group sensors, then the
        /// autoScanForSensors subtrees, then the whole tree when autoScan is set. Null arrays
        /// become empty so the loops are safe.
        /// </summary>
        private void CreateRunners()
        {   
            if ( Engine.IsEditorHint() )
            {
                return;
            }

            if ( sensors == null )
            {
                sensors = new Sensor[0];
            }

            if ( sensorGroups == null )
            {
                sensorGroups = new SensorGroup[0];
            }

            foreach ( Sensor s in sensors )
            {
                AddSensor( s );
            }

            foreach ( SensorGroup g in sensorGroups )
            {
                foreach ( Sensor s in g.sensors )
                {
                    AddSensor( s );
                }
            }

            foreach ( Node n in autoScanForSensors )
            {
                Nodes.ForEach( n, c => AddSensorsFrom( c ) );
            }

            if ( autoScan )
            {
                // Ignored node types are filtered here before scanning, matching the check inside
                // AddSensorsFrom.
                Nodes.ForEachInRoot( this, n=>{

                    if ( IsIgnoreType( n ) )
                    {
                        return;
                    }

                    AddSensorsFrom( n );
                });
            }

            // Built only after all runners exist, so every discovered sensor is mapped and each
            // iOnInputSensor is listed exactly once per call.
            runners.ForEach
            (
                r=>
                {   
                    sensorToRunner[ r.sensor ] = r;

                    iOnInputSensor ioSensor = r.sensor as iOnInputSensor;

                    if ( ioSensor == null )
                    {
                        return;
                    }

                    inputers.Add( ioSensor );
                }
            );
        }


        /// <summary>
        /// Read by UpdateDevice to capture the mouse when the active device becomes a mouse device.
        /// </summary>
        [Export]
        public bool confineMouse = false;


        /// <summary>
        /// Persists across scans, so an object seen once is never rescanned even by a later
        /// Initialize call.
        /// </summary>
        HashSet<object> _scannedObjects = new HashSet<object>();
    }
}
