using System.Collections.Generic;
using System.Threading.Tasks;

using Godot;

namespace Welnevio;

/// <summary>
/// Bakes a target from several views into texture atlases and builds an imposter mesh from them.
/// A copy of the target sits in a baking world of its own, centred at its origin; the bake mode
/// sets up one baker camera per view and the output mesh; a TextureMerger draws all views into one
/// atlas with dilated edges; every enabled pass of the texture baker renders the target its way
/// and grabs the atlas; the bake mode then puts the baked textures on the output material.
/// </summary>
[Tool]
[GlobalClass]
public partial class MultiBaker:Node3D
{
	[ExportToolButton( "Bake" )]
	public Callable BakeButton => Callable.From( () => _ = Bake() );

	[Export] public Node3D target;
	[Export] public _XX_MultiBakeMode bakeMode;
	[Export] public _XX_MultiTextureBaker textureBaker;

	[ExportGroup( "Camera" )]
	[Export( PropertyHint.Range, "1,120" )]
	public float cameraFOV = 20.0f;

	/// <summary>
	/// Above 1 the views show the target larger and cut off its outer parts.
	/// </summary>
	[Export] public float cameraZoom = 1.0f;

	[ExportGroup( "Output" )]
	[Export] public Vector2I outputTextureSize = new Vector2I( 2048, 2048 );
	[Export] public int dilationRadius = 16;

	[ExportGroup( "Read Only" )]
	[Export] public Vector3 targetPivot;
	[Export] public float targetSize = 1.0f;
	[Export] public SubViewport X_bakingWorld;
	[Export] public Node3D X_bakingTargetContainer;
	[Export] public Node3D X_bakerCamerasContainer;
	[Export] public MeshInstance3D X_outputMesh;
	[Export] public TextureMerger X_textureMerger;

	public List<BakerCamera> bakerCameras = new List<BakerCamera>();

	bool _targetDirty = true;
	bool _compositorsDirty = false;

	/// <summary>
	/// The camera's field of view in degrees, narrowed by the zoom.
	/// </summary>
	public float GetCameraFOV()
	{
		var halfAngle = Mathf.DegToRad( cameraFOV ) / 2.0f;
		return Mathf.RadToDeg( 2.0f * Mathf.Atan( Mathf.Tan( halfAngle ) / cameraZoom ) );
	}

	/// <summary>
	/// The distance at which the unzoomed view just holds the target's bounding sphere.
	/// </summary>
	public float GetCameraDistance()
	{
		var halfAngle = Mathf.DegToRad( cameraFOV ) / 2.0f;
		return targetSize / 2.0f / Mathf.Sin( halfAngle );
	}

	/// <summary>
	/// The width in world units that one view shows at the target's centre, the size of its quad.
	/// </summary>
	public float GetOutputScale()
	{
		var halfAngle = Mathf.DegToRad( GetCameraFOV() ) / 2.0f;
		return 2.0f * GetCameraDistance() * Mathf.Tan( halfAngle );
	}

	public List<SubViewport> GetAllViewports()
	{
		return bakerCameras.ConvertAll( b => b.X_viewport );
	}

	public void SetTargetDirty()
	{
		_targetDirty = true;
	}

	public void SetCompositorsDirty()
	{
		_compositorsDirty = true;
	}

	public void AddCompositorEffect( CompositorEffect effect )
	{
		bakerCameras.ForEach( b =>
		{
			var camera = b.X_camera;

			if ( camera.Compositor == null )
			{
				camera.Compositor = new Compositor();
			}

			var effects = camera.Compositor.CompositorEffects;
			effects.Add( effect );
			camera.Compositor.CompositorEffects = effects;
		});
	}

	public async Task Bake()
	{
		if ( target == null || bakeMode == null || textureBaker == null )
		{
			this.LogError( "Target, bake mode and texture baker are needed for baking" );
			return;
		}

		EnsureStructure();

		_targetDirty = true;
		_compositorsDirty = true;
		RestoreDirtyState();

		bakeMode.multiBaker = this;
		textureBaker.multiBaker = this;

		CreateBakerCameras( bakeMode.GetNumViews() );
		bakeMode.CreateBakers();
		bakerCameras.ForEach( b => b.UpdateCamera( this ) );

		X_textureMerger.sourceMode = TextureMerger.SourceMode.MultiBaker;
		X_textureMerger.layoutMode = TextureMerger.LayoutMode.Grid;
		X_textureMerger.multiBaker = this;
		X_textureMerger.textureSize = outputTextureSize;
		X_textureMerger.dilationRadius = dilationRadius;
		X_textureMerger.Initialize();
		X_textureMerger.X_textureMergerViewport.RenderTargetUpdateMode = SubViewport.UpdateMode.Always;
		X_textureMerger.CreateLayout();

		var passes = textureBaker.passes.FindAll( p => p != null && p.isEnabled );

		bakeMode.CreateMaterial( passes );

		foreach ( var pass in passes )
		{
			this.LogInfo( "Baking:", pass.GetType().Name );
			await pass.Bake();
			RestoreDirtyState();
		}

		bakeMode.AssignMaterial( passes );

		this.LogInfo( "Baking done" );
	}

	/// <summary>
	/// Waits until the views and the merger have drawn the current state, then reads the merged
	/// atlas. The merger renders linear colour; srgb converts it to sRGB for colour textures, data
	/// textures stay linear. Without alpha the texture is RGB.
	/// </summary>
	public async Task<Texture2D> GrabDilatedTexture( bool srgb, bool alpha, bool mipmaps = false )
	{
		await this.RequestNextFrame();
		await this.RequestNextFrame();

		var buffer = TextureCombinerBuffer.From( X_textureMerger.X_textureMergerViewport.GetTexture() );

		if ( srgb )
		{
			for ( int i = 0; i < buffer.numPixels; i++ )
			{
				var color = buffer.GetIndexed( i );
				var converted = color.LinearToSrgb();
				converted.A = color.A;
				buffer.SetIndexed( i, converted );
			}
		}

		return buffer.CreateImageTexture( alpha, mipmaps );
	}

	void EnsureStructure()
	{
		if ( X_bakingWorld == null )
		{
			X_bakingWorld = Nodes.CreateChild<SubViewport>( this, "Baking World" );
		}

		// Its own world keeps the scene out of the views and the target copy out of the scene.
		X_bakingWorld.OwnWorld3D = true;
		X_bakingWorld.Size = new Vector2I( 2, 2 );
		X_bakingWorld.RenderTargetUpdateMode = SubViewport.UpdateMode.Disabled;

		if ( X_bakingTargetContainer == null )
		{
			X_bakingTargetContainer = Nodes.CreateChild<Node3D>( X_bakingWorld, "Baking Target" );
			var light = Nodes.CreateChild<DirectionalLight3D>( X_bakingWorld, "Baking Light" );
			light.RotationDegrees = new Vector3( -50, 30, 0 );
		}

		if ( X_bakerCamerasContainer == null )
		{
			X_bakerCamerasContainer = Nodes.CreateChild<Node3D>( X_bakingWorld, "Baker Cameras" );
		}

		if ( X_outputMesh == null )
		{
			X_outputMesh = Nodes.CreateChild<MeshInstance3D>( this, "Output Mesh" );
		}

		if ( X_textureMerger == null )
		{
			X_textureMerger = Nodes.CreateChild<TextureMerger>( this, "Texture Merger" );
		}
	}

	void CreateBakerCameras( int numViews )
	{
		Nodes.RemoveAndDeleteChildren( X_bakerCamerasContainer );
		bakerCameras = new List<BakerCamera>();

		// Every view shows a square of the target for a square quad, so its viewport is square
		// (the larger side of an atlas cell) and the merger stretches it into its cell.
		var alignment = TextureMerger.ComputeTextureAlignment( numViews );
		var viewSide = Mathf.Max( outputTextureSize.X / alignment.X, outputTextureSize.Y / alignment.Y );
		var viewSize = new Vector2I( viewSide, viewSide );

		for ( int i = 0; i < numViews; i++ )
		{
			var bakerCamera = Nodes.CreateChild<BakerCamera>( X_bakerCamerasContainer, "Baker Camera " + ( i + 1 ) );
			bakerCamera.CreateViewport( viewSize );
			bakerCameras.Add( bakerCamera );
		}
	}

	/// <summary>
	/// A dirty target is replaced by a fresh copy of the original, which also measures it: the
	/// copy is moved by targetPivot so its bounding box centre sits at the origin. Dirty
	/// compositors lose the effects passes added.
	/// </summary>
	void RestoreDirtyState()
	{
		if ( _targetDirty )
		{
			Nodes.RemoveAndDeleteChildren( X_bakingTargetContainer );

			var copy = target.Duplicate() as Node3D;
			X_bakingTargetContainer.AddChild( copy );

			// The passes swap surface materials, which may sit on the mesh resource the copy shares
			// with the original: each copy gets meshes of its own.
			Nodes.ForEach<MeshInstance3D>( copy, m => MaterialSurfaceContainer.From( m, -1 ).MakeUnique( false ) );
			copy.Transform = new Transform3D( target.GlobalBasis, Vector3.Zero );
			X_bakingTargetContainer.Position = Vector3.Zero;

			var bounds = ComputeBounds( copy );
			targetPivot = -bounds.GetCenter();
			targetSize = Mathf.Max( 0.001f, bounds.Size.Length() );
			X_bakingTargetContainer.Position = targetPivot;

			_targetDirty = false;
		}

		if ( _compositorsDirty )
		{
			bakerCameras.ForEach( b => b.X_camera.Compositor = null );
			_compositorsDirty = false;
		}
	}

	static Aabb ComputeBounds( Node3D root )
	{
		var hasBounds = false;
		var bounds = new Aabb();

		Nodes.ForEach<VisualInstance3D>( root, v =>
		{
			var box = v.GlobalTransform * v.GetAabb();
			bounds = hasBounds ? bounds.Merge( box ) : box;
			hasBounds = true;
		});

		return bounds;
	}
}
