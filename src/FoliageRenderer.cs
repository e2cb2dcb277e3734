/*
 * A Godot tool node that builds FoliageRenderLayer objects from its foliage data and updates them
 * each frame. Each non-null FoliageData yields one layer with index -1 plus one layer per non-null
 * sub-layer, and each layer is initialized through its data once all layers exist. Layers are
 * rebuilt when updateLayers is set, which _Ready and the editor button do, or when the summed
 * layer count no longer matches the list. Every frame up to four obstacle positions and sizes are
 * packed into a vector array. Layers are updated only when a camera is assigned, which happens
 * outside the editor only.
 */
using System;
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Icon( "res://addons/welnevio_action_library/Icons/Scatterer.svg" )]
[Tool]
[GlobalClass]
public partial class FoliageRenderer:Node3D
{
    [ExportToolButton( "Update Layers" )]
    public Callable updateLayersButton => Callable.From( ()=> updateLayers = true); 

    [Export] public FoliageData[] foliage = Array.Empty<FoliageData>();

    [ExportGroup("Quality")]
    [Export( PropertyHint.Range, "0, 200")]
    public float quality = 100;

    [Export] public FoliageQualitySettings[] qualitySettingsAll;
            
    [ExportGroup("Shared")]    
    [Export] public Camera3D camera;
    [Export] public Vector2 globalMapSizeXZ;
    [Export] public Vector2 globalMapCenterXZ;
    
    [ExportGroup("Shared/Region")]   
    [Export] public bool trimToRegion;
    [Export] public Vector2 regionSizeXZ;
    [Export] public Vector2 regionCenterXZ; 
    
    [ExportGroup("Shared")]   
    [Export] public Texture2D heightMap;
    [Export] public float minHeight;
    [Export] public float maxHeight = 100;
    [Export] public float snapDistance = 50;
    [Export] public Texture2D normalMap;
    [Export] public Texture2D coverageMap;
    [Export] public Texture2D colorMap;
    [Export] public Texture2D noise;
    [Export] public int renderPriorityOffset;        
        
    [ExportGroup("Obstacles")]
    
    [Export] public Node3D[] obstacles = Array.Empty<Node3D>();    
    [Export] public float[] obstacleSizes = Array.Empty<float>();   
    
    /// <summary>
    /// Holds four entries, each (x, y, z, size) for one obstacle; _Process recreates the array if
    /// its length ever differs from four.
    /// </summary>
    private Vector4[] obstaclesData = new Vector4[4]; 
    
    /// <summary>
    /// Valid indices are 0 to 3, matching the four slots filled in _Process.
    /// </summary>
    public Vector4 GetObstacleData( int index )
    {
        return obstaclesData[ index ];
    }
    
    List<FoliageRenderLayer> renderLayers = new List<FoliageRenderLayer>();
        
    [Export]
    public bool processLayers = true;
    public bool updateLayers = true;

    Camera3D _assignedCamera;
        
    public Camera3D GetAssignedCamera()
    {
        return _assignedCamera;
    }
        
    /// <summary>
    /// Adds numLayers over non-null entries, so entries reporting 3 and 2 give 5; null entries add
    /// nothing.
    /// </summary>
    public int numFoliageLayers
    {
        get
        {
            int numLayers = 0;
            
            Arrays.ForEach
            ( 
                foliage, 
                ( FoliageData fd )=>
                {
                    numLayers += fd == null ? 0 : fd.numLayers;
                }
            );
            
            return numLayers;
        }
    }
    
    public override void _Ready()
    {
        updateLayers = true;
    }
    
    public override void _Process(double delta)
    {
        // Cleared first so GetAssignedCamera returns null on every early return and in the editor.
        _assignedCamera = null;

        if( !processLayers || foliage == null || foliage.Length == 0 )
        {
            return;
        }
        
        // A count mismatch also triggers a rebuild, so edits to the foliage array are picked up
        // without pressing the button.
        if( updateLayers || numFoliageLayers != renderLayers.Count )
        {
            updateLayers = false;
            Nodes.DestroyChildren( this, false, true );
            renderLayers = new List<FoliageRenderLayer>();
            
            Arrays.ForEach
            ( 
                foliage,
                ( FoliageData fd )=>
                {
                    if( fd == null )
                    {
                        return;
                    }

                    // Index -1 marks the main layer of this data; sub-layers use their array
                    // index.
                    renderLayers.Add( FoliageRenderLayer.Create( this, fd, -1 ) );

                    for( int a = 0; fd.subLayers != null && a < fd.subLayers.Length; a++ )
                    {
                        if( fd.subLayers[ a ] != null )
                        {
                            renderLayers.Add( FoliageRenderLayer.Create( this, fd, a ) );
                        }
                    }
                }
            );
            
            Nodes.LogInfo( this, "Initialize:", renderLayers.Count );

            renderLayers.ForEach
            (
                ( FoliageRenderLayer r )=>
                {
                    // Runs only after the list is complete, so initialization never sees a partly
                    // built set of layers.
                    r.data.Initialize( r );
                }
            );
        } 

        if( obstaclesData.Length != 4)              
        {
            obstaclesData = new Vector4[ 4 ];    
        }

        for( int a = 0; a < obstaclesData.Length; a++ )
        {            
            // A missing or null obstacle gives a zero position, and a missing size gives 0, so
            // with two obstacles slots 2 and 3 become (0, 0, 0, 0).
            Vector3 pos = obstacles == null || a >= obstacles.Length || obstacles[ a ] == null ? Vector3.Zero : obstacles[ a ].GlobalPosition;        
            float size = obstacleSizes == null || a >= obstacleSizes.Length ? 0 : obstacleSizes[ a ];
            obstaclesData[ a ] = new Vector4( pos.X, pos.Y, pos.Z, size );
        }
        
        if( !Engine.IsEditorHint() )
        {
            _assignedCamera = camera;
        }

        // Obstacle data is still refreshed above even when no camera is assigned; only the layer
        // updates are skipped.
        if( _assignedCamera == null )
        {
            return;
        }
               
        renderLayers.ForEach
        (
            ( FoliageRenderLayer re )=>
            {
                if( re == null )
                {
                    return;
                }

                re.Update( delta );                
            }
        );
    }
    
    
    Dictionary<Texture2D, TextureCombinerBuffer> _buffer = new Dictionary<Texture2D, TextureCombinerBuffer>();
    Dictionary<Texture2D, Image> _bufferedImages = new Dictionary<Texture2D, Image>();


}
