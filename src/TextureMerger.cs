/*
 * Packs several textures into one render target by drawing each on its own unshaded quad in front
 * of an orthographic camera inside a dedicated SubViewport, so the viewport's output is the merged
 * sheet. Exported booleans act as buttons: _Process resets each one and runs Initialize, which
 * builds the viewport and camera, or CreateLayout, which gathers textures from the chosen source
 * and rebuilds the quads. Initialize has to run first, because both layouts and the UV-to-camera
 * mapping read the viewport it stores. Cells come either from a near-square grid sized by the
 * texture count or from per-texture custom UV positions and sizes.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class TextureMerger:Node
{
    [Export]
    public bool initialize;

    [Export]
    public bool createLayout;

    [Export]
    public int dilationRadius = 3;

    [ExportGroup("Source")]
    [Export]
    public SourceMode sourceMode;

    [ExportGroup("Source/MultiBaker")]
    [Export]
    public MultiBaker multiBaker;

    [ExportGroup("Source/Viewports")]
    [Export]
    public Node sourceViewportsContainer;


    /// <summary>
    /// Replaced by every SubViewport found under sourceViewportsContainer when the Viewports source
    /// is used and a container is set.
    /// </summary>
    [Export]
    public SubViewport[] sourceViewports = new SubViewport[0];

    [ExportGroup("Source/Textures")]
    [Export]
    public Texture2D[] sourceTextures = new Texture2D[0];


    [ExportGroup("Output")]
    [Export]
    public Node outputTarget;
    [Export]
    public LayoutMode layoutMode;

    [ExportGroup("Output/Custom")]
    [Export]
    public Vector2[] customPositions = new Vector2[0];
    [Export]
    public Vector2[] customSizes = new Vector2[0];






    [ExportGroup("Viewport")]
    [Export]
    public Vector2 textureSize = new Vector2(2048,2048);

    [Export]
    public float alphaThreshold = 0.1f;

    [Export]
    public BaseMaterial3D.TransparencyEnum transparencyMode = BaseMaterial3D.TransparencyEnum.AlphaScissor;



    public override void _Process(double delta)
    {
        // Each flag is reset before its action runs, so one toggle in the inspector triggers the
        // action once; [Tool] lets this run inside the editor.
        if ( initialize )
        {
            initialize = false;
            Initialize();
        }


        if ( createLayout )
        {
            createLayout = false;
            CreateLayout();            
        }
    }

    [ExportGroup("Debugging")]
    [Export]
    public SubViewport X_textureMergerViewport;
    [Export]
    public Camera3D X_mergerCamera;

    public void Initialize()
    {
        

        if ( outputTarget == null )
        {
            outputTarget = this;
        }

        if ( X_textureMergerViewport == null )
        {
            // A missing viewport is created under outputTarget, while an existing one is reused,
            // so repeated Initialize calls don't stack viewports.
            X_textureMergerViewport = Nodes.CreateChild<SubViewport>( outputTarget, "Texture Merger Viewport");
        }
            
        Nodes.RemoveAndDeleteChildren(X_textureMergerViewport, false, true);

        X_mergerCamera = Nodes.CreateChild<Camera3D>(X_textureMergerViewport, "Texture Merger Camera");
        X_mergerCamera.Projection = Godot.Camera3D.ProjectionType.Orthogonal;
        X_mergerCamera.Size = 2;

        
        X_textureMergerViewport.Size = (Vector2I) textureSize;
        // Size 2 spans the shorter side, which ConvertUVtoCameraSpace maps to -1..1.
        X_mergerCamera.KeepAspect = textureSize.Y > textureSize.X ? Camera3D.KeepAspectEnum.Width : Camera3D.KeepAspectEnum.Height;
        // Its own World3D keeps the quads apart from the scene's world, and the transparent
        // background leaves areas no quad covers at zero alpha.
        X_textureMergerViewport.OwnWorld3D = true;
        X_textureMergerViewport.TransparentBg = true;
        X_textureMergerViewport.UseHdr2D = true;
    }

    /// <summary>
    /// Rebuilt by GrabTextures on each CreateLayout; list order decides which grid cell or custom
    /// entry each texture gets, and GetGridTextureSize reads its count.
    /// </summary>
    List< Texture2D > _textures = new List<Texture2D>();

    private void GrabTextures()
    {
        // A fresh list each call, so textures from an earlier layout or source mode never carry
        // over.
        _textures = new List<Texture2D>();

        if ( SourceMode.Textures == sourceMode )
        {
            _textures.AddRange( sourceTextures );
        }

        if ( SourceMode.MultiBaker == sourceMode )
        {
            // Order follows GetAllViewports, and each entry contributes that viewport's texture.
            var textures = Arrays.Map( multiBaker.GetAllViewports().ToArray(), (s) => s.GetTexture() );
            _textures.AddRange( textures );
        }

        if ( SourceMode.Viewports == sourceMode )
        {
            if ( sourceViewportsContainer != null )
            {
                sourceViewports = Nodes.GetAll< SubViewport >( sourceViewportsContainer ).ToArray();
            }

            var textures = Arrays.Map( sourceViewports, (s) => s.GetTexture() );
            _textures.AddRange( textures );
        }
    }

    public void CreateLayout()
    {
        // Textures are gathered again on every layout, so changes to the sources show up in the
        // next layout.
        GrabTextures();

        if ( LayoutMode.Grid == layoutMode )
        {
            CreateGridLayout();
            return;
        }

        if ( LayoutMode.Custom == layoutMode )
        {
            CreateCustomLayout();
            return;
        }
    }

    

    /// <summary>
    /// Maps UV 0..1 to -scale..scale along each axis, the shorter side to -1..1 and the longer one
    /// by the aspect ratio: 3000x2048 gives scaleX 1.46.
    /// </summary>
    private Vector2 ConvertUVtoCameraSpace( Vector2 uv )
    {
        float scaleX = 1;
        float scaleY = 1;
        if( X_textureMergerViewport.Size.X != X_textureMergerViewport.Size.Y )
        {
            if ( X_textureMergerViewport.Size.X > X_textureMergerViewport.Size.Y )
            {
                scaleX = (float) X_textureMergerViewport.Size.X / X_textureMergerViewport.Size.Y;
            }
            else
            {
                scaleY = (float) X_textureMergerViewport.Size.Y / X_textureMergerViewport.Size.X;
            }
        }

        float x = Mathf.Remap( uv.X, 0, 1, -scaleX, scaleX );
        float y = Mathf.Remap( uv.Y, 0, 1, -scaleY, scaleY );
        return new Vector2( x,y );
    }

    public Vector2 GetGridTextureSize()
    {
        // Example: five textures give a 3 by 2 grid, so a 2048x2048 target yields cells of about
        // 682.7 x 1024 pixels.
        var alignment = ComputeTextureAlignment( _textures.Count );

        return new Vector2( textureSize.X / alignment.X, textureSize.Y / alignment.Y );
    }

    public int GetMaxTextureDimension()
    {
        var gridSize = GetGridTextureSize();
        // In the five-texture example this rounds the larger of 682.7 and 1024, giving 1024.
        return Mathf.RoundToInt( Mathf.Max( gridSize.X, gridSize.Y ) );
    }

    private void CreateGridLayout()
    {
        Vector2I textureAlignment = ComputeTextureAlignment( _textures.Count );
        

        
        // Removes only MeshInstance3D children, so the camera made by Initialize stays while
        // earlier quads go.
        Nodes.RemoveAndDeleteChildrenOfType<MeshInstance3D>( X_textureMergerViewport );                
        

        for( var t = 0; t < _textures.Count; t++ )
        {            
            // Names count from 1 while t counts from 0.
            var child = Nodes.CreateChild<MeshInstance3D>(X_textureMergerViewport, "Texture " + (t+1));
            // Uses the unflipped rectangle, so row 0 gets the lowest UV Y, which the camera
            // mapping places at the bottom of the view.
            Box2 u = GetUVRectangle( textureAlignment, t );
            SetMeshCoordinates(child, u, t);

            // Each quad gets its own dilation material carrying its texture, the texture's pixel
            // resolution, the radius and the alpha settings; this material is the one assigned to
            // the quad.
            var dilationMaterial = new DilationDrawerMaterial();
            dilationMaterial.textureAlbedo.Set( _textures[ t ]);
            dilationMaterial.resolution.Set( _textures[ t ].GetSize() );
            dilationMaterial.maxRadius.Set( dilationRadius );
            dilationMaterial.alphaTreshold.Set( dilationAlphaTreshold );
            dilationMaterial.assignedColorAlphaMinimum.Set( dilationAssignedMinimum );
            dilationMaterial.genericAlphaOffset.Set( 0 );
            dilationMaterial.amount.Set( 1.0f );

            var material =	new StandardMaterial3D();
            material.Transparency = transparencyMode;
            material.AlphaScissorThreshold = alphaThreshold;
            material.ShadingMode = BaseMaterial3D.ShadingModeEnum.Unshaded;
            material.AlbedoTexture = _textures[ t ];

            Materials.Set( child, dilationMaterial );
        }
    }

    private void CreateCustomLayout()
    {
        Nodes.RemoveAndDeleteChildrenOfType<MeshInstance3D>( X_textureMergerViewport );

        for( var t = 0; t < _textures.Count; t++ )
        {
            var child = Nodes.CreateChild<MeshInstance3D>(X_textureMergerViewport, "Texture " + (t+1));

            // Max is passed as position plus size, so size (0.5, 0.5) at (0.25, 0.25) covers UV
            // 0.25 to 0.75 on both axes.
            SetMeshCoordinates( child, customPositions[ t ], customPositions[ t ] + customSizes[ t ], t );

            var material =	new StandardMaterial3D();
            material.Transparency = transparencyMode;
            material.ShadingMode = BaseMaterial3D.ShadingModeEnum.Unshaded;
            material.AlphaScissorThreshold = alphaThreshold;

            var dilationMaterial = new DilationDrawerMaterial();
            dilationMaterial.textureAlbedo.Set( _textures[ t ]);
            dilationMaterial.resolution.Set( _textures[ t ].GetSize() );
            dilationMaterial.maxRadius.Set( dilationRadius );
            dilationMaterial.alphaTreshold.Set( dilationAlphaTreshold );
            dilationMaterial.assignedColorAlphaMinimum.Set( dilationAssignedMinimum );
            dilationMaterial.genericAlphaOffset.Set( 0 );
            dilationMaterial.amount.Set( 1.0f );
            
            material.AlbedoTexture = _textures[ t ];
            Materials.Set( child, dilationMaterial );
        }
    }

    

    private void SetMeshCoordinates(MeshInstance3D mesh, Box2 rectangle, int index )
    {
        SetMeshCoordinates( mesh, rectangle.min, rectangle.max, index );
    }

    private void SetMeshCoordinates( MeshInstance3D mesh, Vector2 min, Vector2 max, int index )
    {
        // Both corners go through the same aspect-aware mapping, so in a square viewport UV 0..1
        // lands on -1..1.
        var globalMin = ConvertUVtoCameraSpace( min );
        var globalMax = ConvertUVtoCameraSpace( max );
        // size is max minus min; the custom path passes position plus size as max.
        var size = globalMax - globalMin;

        var meshResource = new QuadMesh();
        meshResource.Size = size;
        mesh.Mesh = meshResource;
        // A QuadMesh is centred on its origin, so placing it at the midpoint puts its edges on the
        // two corners; Z -1 sets it one unit along -Z. Example: index 4 of a 3x2 grid in a square
        // target spans UV (0.33,0.5)-(0.67,1), camera (-0.33,0)-(0.33,1), giving size (0.67,1) and
        // centre (0,0.5).
        mesh.GlobalPosition = new Vector3( globalMin.X + size.X / 2.0f, globalMin.Y + size.Y / 2.0f, -1.0f);
    }

    public static Box2 GetUVAlignmentBoxFor( Vector2I alignment, int index )
    {
        var elementSize = 1.0f / alignment.X;
        var totalRows = 1.0f / alignment.Y;

        // Same row-major column and row as GetUVRectangle; the cell width, cell height and the
        // cell's UV offset go to Box2.With.
        int x = index % alignment.X;
		int y = index / alignment.X;
		
		return Box2.With( elementSize, totalRows, x * elementSize, y * totalRows);
    }

    public static Vector2I ComputeTextureAlignment( int numElements )
    {
        // Columns are the ceiling of the square root, with one row fewer when that still holds
        // every element: 5 gives 3x2, 7 gives 3x3, 2 gives 2x1, 1 gives 1x1.
        var width = Mathf.CeilToInt( Mathf.Sqrt( (float) numElements ) );
        var smallerWidth = width - 1 ;

        if ( width * smallerWidth >= numElements )
        {
            return new Vector2I( width, smallerWidth );
        }

        return new Vector2I( width, width );
    }

    public static Box2 GetUVRectangle( Vector2I textureAlignment, int index, bool flipY  )
    {
        var rectangle = GetUVRectangle( textureAlignment, index );

        if ( !flipY )
        {
            return rectangle;
        }

        var min = rectangle.min;
        var max = rectangle.max;

        // Mirrors Y about 0.5, which also reverses the order: index 4 of a 3x2 grid goes from Y
        // 0.5..1 to min.Y 0.5 and max.Y 0, leaving min.Y above max.Y.
        min.Y = 1 - min.Y;
        max.Y = 1 - max.Y;

        rectangle.min = min;
        rectangle.max = max;

        return rectangle;
    }

    public static Box2 GetUVRectangle( Vector2I textureAlignment, int index )
    {
        // Row-major order: with 3 columns, index 4 is column 1, row 1, so its cell starts at
        // (0.33, 0.5) in a 3x2 grid.
        int x = index % textureAlignment.X;
        int y = index / textureAlignment.X;

        float totalWidth = 1.0f / textureAlignment.X;
        float totalHeight = 1.0f / textureAlignment.Y;

        var size = new Vector2( totalWidth, totalHeight);
        var min = new Vector2( x * totalWidth, y * totalHeight);
        var max = min + size;

        return new Box2( min, max);
    }

    public enum SourceMode
    {
        MultiBaker,
        Viewports,
        Textures
    }

    public enum LayoutMode
    {
        Grid,
        Custom
    }

    /// <summary>
    /// Both layouts pass this and dilationAssignedMinimum to every dilation material; neither is
    /// exported, and the second keeps its default of 0.
    /// </summary>
    private int dilationAlphaTreshold = 30;
    
    private int dilationAssignedMinimum;
}
