/*
 * Defines one foliage layer's settings as an editor resource, with base values plus optional sub
 * layers that adjust them. Each getter takes a sub layer index: a negative index returns the base
 * value, and any other index reads that entry of subLayers, so the index must be within the array
 * and point to a non-null entry. Initialize builds the layer's GPU particle node under the render
 * layer's renderer and stores it and its process material on the render layer. It then hands that
 * render layer to the model source and the material override.
 */
using System;

using Godot;


namespace Welnevio;

[Tool]
[GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/Scatterer.svg" ) ]
public partial class FoliageData: Resource
{
	[Export]	public string								layerName;
	[Export]	public bool	enabled = true;
	[Export]	public bool	updateSettings = true;

	[Export]	public FoliageQualitySettings[]				qualitySettings;

	[ExportGroup( "Visibility" )]
	[Export]	public float								cellSize = 1;
	[Export]	public float								visibilityRange = 50;
	[Export]	public float								visibilityFadeRelative = 0.5f;
	[Export]	public float								visibilityFadeAbsolute = 0;
	[Export]	public float								visibilityFadeHidingOffset = -0.7f;

	/// <summary>
	/// A sub layer scales the base cell size and adds an offset. For example, base 2,
	/// relativeCellSize 0.5 and cellSizeOffset 1 give 1 + 0.5 * 2 = 2.
	/// </summary>
	public float GetCellSize( int subLayerIndex = -1 )
	{
		if( subLayerIndex < 0 )
		{
			return cellSize;	
		}
		SubFoliageData subLayer =  subLayers[ subLayerIndex ];

		return subLayer.cellSizeOffset + subLayer.relativeCellSize * cellSize;
	}


	/// <summary>
	/// Same scheme as cell size. For example, base 50, relativeVisibilityRange 2 and
	/// additionalVisibilityRange 10 give 10 + 2 * 50 = 110.
	/// </summary>
	public float GetVisibilityRange( int subLayerIndex = -1 )
	{
		if( subLayerIndex < 0 )
		{
			return visibilityRange;	
		}
		SubFoliageData subLayer =  subLayers[ subLayerIndex ];
		return subLayer.additionalVisibilityRange + subLayer.relativeVisibilityRange * visibilityRange;
	}


	/// <summary>
	/// Unlike range and cell size, the sub layer value replaces the base value instead of combining
	/// with it.
	/// </summary>
	public float GetVisibilityFadeRelative( int subLayerIndex = -1 )
	{
		if( subLayerIndex < 0 )
		{
			return visibilityFadeRelative;	
		}
		return subLayers[ subLayerIndex ].visibilityFadeRelative;
	}

	/// <summary>
	/// As with the relative fade, the sub layer value fully replaces the base value.
	/// </summary>
	public float GetVisibilityFadeAbsolute( int subLayerIndex = -1 )
	{
		if( subLayerIndex < 0 )
		{
			return visibilityFadeAbsolute;	
		}
		return subLayers[ subLayerIndex ].visibilityFadeAbsolute;
	}

	/// <summary>
	/// The sub layer only adds to the base offset. For example, -0.7 + 0.2 = -0.5.
	/// </summary>
	public float GetVisibilityFadeHidingOffset( int subLayerIndex = -1 )
	{
		if( subLayerIndex < 0 )
		{
			return visibilityFadeHidingOffset;	
		}

		SubFoliageData subLayer =  subLayers[ subLayerIndex ];
		return visibilityFadeHidingOffset + subLayer.additionalVisibilityFadeHidingOffset;
	}

	[ExportGroup( "Model" )]
	[Export]	public FoliageSource						source;

	[ExportGroup( "Renderer" )]
	[Export]	public FoliageMaterialOverride				materialOverride;
	[Export]	public FoliagePriority						renderPriority;

	[Export]										public bool	shadows = true;

	/// <summary>
	/// Unlike the visibility getters, this has no default argument, so callers must pass an index;
	/// -1 selects the base value.
	/// </summary>
	public bool GetShadows(  int subLayerIndex  )
	{
		return subLayerIndex < 0 ? shadows : subLayers[subLayerIndex].shadows;
	}

	[Export]	public bool								sort = false;

	public bool GetSort(  int subLayerIndex  )
	{
		return subLayerIndex < 0 ? sort : subLayers[ subLayerIndex ].sort;
	}

	[ExportGroup( "Sub Layers" )]
	[Export]										public SubFoliageData[]	subLayers = Array.Empty<SubFoliageData>();
	/// <summary>
	/// Counts the base layer plus each non-null sub layer entry. A null array gives 1, and [a,
	/// null, b] gives 3.
	/// </summary>
	public int numLayers
	{
		get
		{
			int numLayers = 1;
			for( int i = 0; subLayers != null && i < subLayers.Length; i++)
			{
				if( subLayers[i] != null )
				{
					numLayers += 1;
				}
			}		
			return numLayers;
		}
	}
	
	[ExportGroup( "Position" )]
	[Export]	public Vector3												positionVarianceAbsoluteOffset = Vector3.Zero;
	[Export]	public Vector3												positionVarianceCellSizeRelativeOffset = Vector3.Zero;
	[Export]	public Vector3												positionOffset = Vector3.Zero;
	[Export]	public float												positionVarianceScale = 1;
	[Export]	public Vector2 												positionVarianceOffset = Vector2.Zero;

	/// <summary>
	/// The sub layer offset is added to the base offset, not substituted for it.
	/// </summary>
	public Vector3 GetPositionOffset( int subLayerIndex )
	{
		return subLayerIndex < 0 ? positionOffset : positionOffset + subLayers[subLayerIndex].subPositionOffset ;
	}


	[ExportGroup( "Rotation" )]
	[Export]	public Vector3							rotationMin = Vector3.Zero;
	[Export]	public Vector3							rotationMax = new Vector3( 0, 1, 0);
	[Export]	public float							rotationVarianceScale = 1;
	[Export]	public Vector2 							rotationVarianceOffset = Vector2.Zero;
	
	[ExportGroup( "Scale" )]
	[Export]	public float							uniScaleMin = 1;
	[Export]	public float							uniScaleMax = 1;
	[Export]	public float							uniScaleVarianceContrastScale = 1;
	[Export]	public float							uniScaleVarianceContrastCenter = 0.5f;
	[Export]	public Vector2 							uniScaleVarianceOffset = new Vector2( 0.5f, 0.5f );

	[Export]	public Vector3							scaleVarianceMinScale = Vector3.One;
	[Export]	public Vector3							scaleVarianceMaxScale = Vector3.One;
	[Export]	public float							scaleVarianceScale = 1;
	[Export]	public Vector2 							scaleVarianceOffset = Vector2.Zero;

	[ExportGroup( "Occupancy" )]
	[Export( PropertyHint.Range, "0,1" )]	public float							occupancyVarianceAmount = 0;
	[Export( PropertyHint.Range, "0,50" )]	public float							occupancyVariancePower = 1;
	[Export( PropertyHint.Range, "0,1" )]	public float							occupancyTreshold = 0.5f;
	[Export]	public float	occupancyHideOffset = -2;
	[Export]	public float	occupancyHideScale = 0.1f;	

	[Export]	public float							occupancyVarianceScale = 1;
	[Export]	public Vector2 							occupancyVarianceOffset = Vector2.Zero;

	[ExportGroup( "Colliders" )]
	[Export]	public bool								collidersEnabled = false;
	[Export]	public int								numMaxColliders;
	[Export]	public Shape3D							colliderShape;
	[Export]	public Vector3							colliderOffset = Vector3.Zero;
	[Export]	public float							colliderCellSize = 50;
	[Export]	public float							colliderScaleOffset = 1;
	[Export]	public bool								updateCollidersAlways = false;	

	/// <summary>
	/// Order matters: the particle node must exist before the colliders container is parented to
	/// it. The node and material are stored on the render layer before source and override run, so
	/// both can reach them there. Name and shadows are read through renderLayer.data and the render
	/// layer's own sub layer index.
	/// </summary>
	public virtual void Initialize( FoliageRenderLayer renderLayer )
	{

		GpuParticles3D gpus = Nodes.CreateChild<GpuParticles3D>( renderLayer.renderer, renderLayer.data.layerName );

		if( collidersEnabled )
		{
			renderLayer.collidersContainer =  Nodes.CreateChild<Node3D>( gpus, "Colliders" );
		}

		renderLayer.gpuParticles3D = gpus;

		gpus.ProcessMaterial = new GPUFoliageShaderMaterial();

		// With explosiveness 1, all particles of a cycle are emitted at once, and the lifetime
		// makes each cycle very short.
		gpus.Lifetime = 0.01f;
		gpus.Explosiveness = 1;

		gpus.FixedFps = 0;
		gpus.Interpolate = false;
		gpus.FractDelta = false;

		// Culling uses this fixed custom box instead of bounds derived from the particles.
		gpus.CustomAabb = Box3.WithSize( 10000 );
		gpus.CastShadow = renderLayer.data.GetShadows( renderLayer.subLayerIndex ) ? GeometryInstance3D.ShadowCastingSetting.On : GeometryInstance3D.ShadowCastingSetting.Off;


		// The material assigned a few lines above is a GPUFoliageShaderMaterial, so this cast
		// returns that instance.
		renderLayer.gpuFoliageShaderMaterial =  gpus.ProcessMaterial as GPUFoliageShaderMaterial;

		// The null-conditional calls skip setup when no source or override is assigned.
		source?.SetupFoliageDrawPass( renderLayer);
		materialOverride?.CreateFoliageOverideMaterial( renderLayer );
	}
	
}
