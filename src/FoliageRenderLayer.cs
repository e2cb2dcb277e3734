using System;
using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// One drawn layer of a FoliageRenderer: the main layer of a FoliageData (subLayerIndex -1) or
/// one of its sub layers. Its GPU particles place one instance per cell on a square grid around
/// the camera; Update feeds the camera, the quality-scaled cell size and range, the renderer's
/// maps and the data's variance settings to the particle material and places the colliders.
/// </summary>
public class FoliageRenderLayer
{
  public FoliageRenderer renderer;
  public FoliageData data;
  public int subLayerIndex = -1;

  public GpuParticles3D gpuParticles3D;
  public GPUFoliageShaderMaterial gpuFoliageShaderMaterial;
  public Node3D collidersContainer;

  /// <summary>
  /// The layer's own copy of the override material, null without a FoliageMaterialOverride.
  /// </summary>
  public Material material;

  bool _settingsApplied = false;

  List<CollisionShape3D> _colliders = new List<CollisionShape3D>();
  Vector2 _collidersCenter;
  bool _collidersPlaced = false;

  static Dictionary<Texture2D, Image> _images = new Dictionary<Texture2D, Image>();

  public static FoliageRenderLayer Create( FoliageRenderer renderer, FoliageData data, int subLayerIndex )
  {
    var layer = new FoliageRenderLayer();
    layer.renderer = renderer;
    layer.data = data;
    layer.subLayerIndex = subLayerIndex;

    return layer;
  }

  /// <summary>
  /// Settings are pushed on the first update and then every frame while the data's
  /// updateSettings is on; camera values and colliders follow every frame.
  /// </summary>
  public void Update( double delta )
  {
    if ( gpuParticles3D == null || gpuFoliageShaderMaterial == null )
    {
      return;
    }

    gpuParticles3D.Visible = data.enabled;
    gpuParticles3D.Emitting = data.enabled;

    if ( ! data.enabled )
    {
      return;
    }

    if ( data.updateSettings || ! _settingsApplied )
    {
      ApplySettings();
      _settingsApplied = true;
    }

    var camera = renderer.GetAssignedCamera();
    var cameraPosition = camera.GlobalPosition;

    gpuFoliageShaderMaterial.cameraPosition.SetCached( cameraPosition );
    gpuFoliageShaderMaterial.yaw.SetCached( camera.GlobalRotation.Y );

    // The particles are placed in world space; the node only follows the camera in steps of the
    // snap distance so its bounds stay around the view.
    if ( renderer.snapDistance > 0 )
    {
      var snap = renderer.snapDistance;
      gpuParticles3D.GlobalPosition = new Vector3( Mathf.Snapped( cameraPosition.X, snap ), 0, Mathf.Snapped( cameraPosition.Z, snap ) );
    }

    UpdateColliders( cameraPosition );
  }

  void ApplySettings()
  {
    var m = gpuFoliageShaderMaterial;
    var quality = renderer.quality;

    var cellSize = FoliageQualitySettings.GetCellSize( quality, renderer.qualitySettingsAll, data.qualitySettings, data.GetCellSize( subLayerIndex ) );
    var visibilityRange = FoliageQualitySettings.GetVisibilityRange( quality, renderer.qualitySettingsAll, data.qualitySettings, data.GetVisibilityRange( subLayerIndex ) );

    // The grid reaches the visibility range on every side of the camera.
    var cells = Mathf.Max( 1, Mathf.CeilToInt( visibilityRange * 2 / cellSize ) );

    if ( gpuParticles3D.Amount != cells * cells )
    {
      gpuParticles3D.Amount = cells * cells;
    }

    m.cellSize.SetCached( cellSize );
    m.width.SetCached( cells );
    m.height.SetCached( cells );

    // Instances fade out (sink by the hiding offset) over the fade distance before the range ends;
    // the relative fade counts in cells.
    var fade = data.GetVisibilityFadeRelative( subLayerIndex ) * cellSize + data.GetVisibilityFadeAbsolute( subLayerIndex );
    m.hideStart.SetCached( visibilityRange - fade );
    m.hideMax.SetCached( visibilityRange );
    m.hideOffset.SetCached( data.GetVisibilityFadeHidingOffset( subLayerIndex ) );

    // Variance scales count noise texels per cell: at scale 1 every cell reads its own texel.
    var noise = renderer.noise;
    var texelsPerUnit = 1.0f / ( cellSize * ( noise == null ? 1 : noise.GetWidth() ) );

    m.positionVariance.SetCached( noise );
    m.maxPositionOffset.SetCached( data.positionVarianceAbsoluteOffset + data.positionVarianceCellSizeRelativeOffset * cellSize );
    m.positionOffset.SetCached( data.GetPositionOffset( subLayerIndex ) );
    m.positionUvScale.SetCached( Vector2.One * data.positionVarianceScale * texelsPerUnit );
    m.positionUvOffset.SetCached( data.positionVarianceOffset );

    m.heightMap.SetCached( renderer.heightMap );
    m.minHeight.SetCached( renderer.minHeight );
    m.maxHeight.SetCached( renderer.maxHeight );

    // Rotation limits are given in turns, the material takes degrees.
    m.rotationVariance.SetCached( noise );
    m.minRotation.SetCached( data.rotationMin * 360 );
    m.maxRotation.SetCached( data.rotationMax * 360 );
    m.rotationUvScale.SetCached( Vector2.One * data.rotationVarianceScale * texelsPerUnit );
    m.rotationUvOffset.SetCached( data.rotationVarianceOffset );

    m.scaleVariance.SetCached( noise );
    m.scaleVarianceContrastScale.SetCached( data.uniScaleVarianceContrastScale );
    m.scaleVarianceContrastCenter.SetCached( data.uniScaleVarianceContrastCenter );
    m.minScale.SetCached( data.scaleVarianceMinScale );
    m.maxScale.SetCached( data.scaleVarianceMaxScale );
    m.uniScaleMin.SetCached( data.uniScaleMin );
    m.uniScaleMax.SetCached( data.uniScaleMax );
    m.uniScaleUvOffset.SetCached( data.uniScaleVarianceOffset );
    m.scaleUvScale.SetCached( Vector2.One * data.scaleVarianceScale * texelsPerUnit );
    m.scaleUvOffset.SetCached( data.scaleVarianceOffset );

    m.occupancyVariance.SetCached( noise );
    m.occupancyAmount.SetCached( data.occupancyVarianceAmount );
    m.occupancyPower.SetCached( data.occupancyVariancePower );
    m.occupancyTreshold.SetCached( data.occupancyTreshold );
    m.occupancyHideOffset.SetCached( data.occupancyHideOffset );
    m.occupancyHideScale.SetCached( data.occupancyHideScale );
    m.occupancyUvScale.SetCached( Vector2.One * data.occupancyVarianceScale * texelsPerUnit );
    m.occupancyUvOffset.SetCached( data.occupancyVarianceOffset );

    m.coverageMap.SetCached( renderer.coverageMap );
    m.colorMap.SetCached( renderer.colorMap );

    m.mapSize.SetCached( renderer.globalMapSizeXZ );
    m.mapCenter.SetCached( renderer.globalMapCenterXZ );

    gpuParticles3D.CastShadow = data.GetShadows( subLayerIndex ) ? GeometryInstance3D.ShadowCastingSetting.On : GeometryInstance3D.ShadowCastingSetting.Off;
    gpuParticles3D.DrawOrder = data.GetSort( subLayerIndex ) ? GpuParticles3D.DrawOrderEnum.ViewDepth : GpuParticles3D.DrawOrderEnum.Index;

    if ( material != null )
    {
      material.RenderPriority = GetRenderPriority();
    }
  }

  /// <summary>
  /// Absolute priorities stand alone; relative ones add their offset and order priorities the
  /// data's place in the renderer's foliage list to the renderer's priority offset.
  /// </summary>
  int GetRenderPriority()
  {
    var offset = renderer.renderPriorityOffset;
    var priority = data.renderPriority;

    if ( priority is AbsoluteFoliagePriority absolute )
    {
      return absolute.renderPriority;
    }

    if ( priority is RelativeFoliagePriority relative )
    {
      return offset + relative.offset;
    }

    if ( priority is OrderFoliagePriority )
    {
      return offset + Array.IndexOf( renderer.foliage, data );
    }

    return offset;
  }

  /// <summary>
  /// Puts up to numMaxColliders colliders on the instances nearest to the center of the
  /// collider cell the camera is in, moving them when the camera enters another cell (or every
  /// frame with updateCollidersAlways). Cells whose instance the occupancy hides or the coverage
  /// discards get none.
  /// </summary>
  void UpdateColliders( Vector3 cameraPosition )
  {
    if ( ! data.collidersEnabled || collidersContainer == null || data.colliderShape == null )
    {
      return;
    }

    var colliderCellSize = Mathf.Max( data.colliderCellSize, 0.001f );
    var center = ( new Vector2( cameraPosition.X, cameraPosition.Z ) / colliderCellSize ).Round() * colliderCellSize;

    if ( _collidersPlaced && ! data.updateCollidersAlways && center == _collidersCenter )
    {
      return;
    }

    _collidersPlaced = true;
    _collidersCenter = center;

    var m = gpuFoliageShaderMaterial;
    var cellSize = m.cellSize.GetCached();
    var radius = Mathf.CeilToInt( colliderCellSize / cellSize );
    var origin = ( center / cellSize ).Floor() * cellSize;
    // As in the shader, cells lie half a cell off on an axis with an odd cell count.
    var lattice = new Vector2( m.width.GetCached() % 2, m.height.GetCached() % 2 ) * 0.5f * cellSize;

    var cells = new List<Vector2>();

    for ( int x = -radius; x <= radius; x++ )
    {
      for ( int z = -radius; z <= radius; z++ )
      {
        cells.Add( origin + lattice + new Vector2( x, z ) * cellSize );
      }
    }

    cells.Sort( ( a, b ) => a.DistanceSquaredTo( center ).CompareTo( b.DistanceSquaredTo( center ) ) );

    var used = 0;

    for ( int i = 0; i < cells.Count && used < data.numMaxColliders; i++ )
    {
      var position = GetInstancePosition( cells[ i ] );

      if ( position == null )
      {
        continue;
      }

      var collider = GetCollider( used );
      collider.Disabled = false;
      collider.GlobalPosition = (Vector3) position + data.colliderOffset;
      collider.Scale = Vector3.One * data.colliderScaleOffset;

      used ++;
    }

    for ( int i = used; i < _colliders.Count; i++ )
    {
      _colliders[ i ].Disabled = true;
    }
  }

  CollisionShape3D GetCollider( int index )
  {
    while ( _colliders.Count <= index )
    {
      var body = collidersContainer.CreateChild<StaticBody3D>( "Collider " + _colliders.Count );
      var shape = body.CreateChild<CollisionShape3D>();
      shape.Shape = data.colliderShape;
      _colliders.Add( shape );
    }

    return _colliders[ index ];
  }

  /// <summary>
  /// The placement of the particle material for one grid cell, read on the CPU from the same
  /// textures; null where the instance is hidden.
  /// </summary>
  Vector3? GetInstancePosition( Vector2 cell )
  {
    var m = gpuFoliageShaderMaterial;

    var positionNoise = Sample( m.positionVariance.GetCached(), cell * m.positionUvScale.GetCached() + m.positionUvOffset.GetCached(), true, Colors.Black );
    var offset = new Vector3( positionNoise.R, positionNoise.G, positionNoise.B ) * 2 - Vector3.One;
    var position = new Vector3( cell.X, 0, cell.Y ) + offset * m.maxPositionOffset.GetCached() + m.positionOffset.GetCached();
    var xz = new Vector2( position.X, position.Z );

    var mapSize = m.mapSize.GetCached();
    var mapUV = ( xz - m.mapCenter.GetCached() ) / new Vector2( Mathf.Max( mapSize.X, 0.001f ), Mathf.Max( mapSize.Y, 0.001f ) ) + Vector2.One * 0.5f;

    var height = Sample( m.heightMap.GetCached(), mapUV, false, Colors.Black ).R;
    position.Y += Mathf.Lerp( m.minHeight.GetCached(), m.maxHeight.GetCached(), height );

    var occupancyNoise = Sample( m.occupancyVariance.GetCached(), xz * m.occupancyUvScale.GetCached() + m.occupancyUvOffset.GetCached(), true, Colors.White ).R;
    var occupancy = Mathf.Pow( Mathf.Clamp( occupancyNoise * m.occupancyAmount.GetCached(), 0, 1 ), m.occupancyPower.GetCached() );

    if ( occupancy < m.occupancyTreshold.GetCached() )
    {
      return null;
    }

    var coverage = Sample( m.coverageMap.GetCached(), mapUV, false, Colors.White ).R + m.discardOffset.Get();

    if ( coverage < m.discardTreshold.Get() )
    {
      return null;
    }

    return position;
  }

  static Color Sample( Texture2D texture, Vector2 uv, bool repeat, Color fallback )
  {
    if ( texture == null )
    {
      return fallback;
    }

    if ( ! _images.TryGetValue( texture, out var image ) )
    {
      image = texture.GetImage();

      if ( image != null && image.IsCompressed() )
      {
        image.Decompress();
      }

      _images[ texture ] = image;
    }

    if ( image == null )
    {
      return fallback;
    }

    var size = image.GetSize();

    if ( repeat )
    {
      uv = new Vector2( uv.X - Mathf.Floor( uv.X ), uv.Y - Mathf.Floor( uv.Y ) );
    }

    var x = Mathf.Clamp( (int) ( uv.X * size.X ), 0, size.X - 1 );
    var y = Mathf.Clamp( (int) ( uv.Y * size.Y ), 0, size.Y - 1 );

    return image.GetPixel( x, y );
  }
}
