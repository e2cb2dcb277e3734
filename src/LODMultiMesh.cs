/*
 * Thins and sinks multimesh instances by camera distance: transforms are cached once, then each
 * frame the camera distance is remapped to a factor, the fill curve turns it into a visible
 * instance count, and the tail of that visible range is flattened and lowered before
 * VisibleInstanceCount is set.
 */
using Godot;
using System;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class LODMultiMesh:MultiMeshInstance3D
  {
    [Export] public float minDistance;
    [Export] public float cullDistance = 100;
    [Export] public Curve fillCurve = MathX.Curve( 0f, 1f, 0f, 1f, 0f, 1f );
    /// <summary>
    /// Starts negative so the first frame always passes the threshold check against a real,
    /// non-negative distance.
    /// </summary>
    private float _distance = -10;
    [Export] public float distanceTreshold = 0.01f;
    [Export( PropertyHint.Range, "0,1" )] public float scaleRange = 0.5f;
    [Export] public float downMax = 0.1f;

    /// <summary>
    /// Filled by CacheTransforms, which _Process calls again whenever InstanceCount changes.
    /// </summary>
    [Export] private Vector3[] cachedOrigins;
    [Export] private Vector3[] cachedBasis;

    public void CacheTransforms()
    {
      var multiMesh = Multimesh;
      int count = multiMesh.InstanceCount;

      cachedOrigins = new Vector3[count];
      // Each basis is stored as three consecutive column vectors, so instance i uses entries 3i to
      // 3i+2.
      cachedBasis = new Vector3[ count * 3 ];

      for( int i = 0; i < count; i ++ )
      {
        var t = multiMesh.GetInstanceTransform( i );
        cachedBasis[ i * 3 ] = t.Basis.Column0;
        cachedBasis[ i * 3 + 1 ] = t.Basis.Column1;
        cachedBasis[ i * 3 + 2 ] = t.Basis.Column2;
        cachedOrigins[ i ] = t.Origin;
      }
    }

    public override void _Process( double delta )
    {
      var camera = GetViewport().GetCamera3D();

      if( camera == null )
      {
        return;
      }

      var distance = (camera.GlobalPosition - GlobalPosition).Length();

      // Skips all work while the camera has moved less than distanceTreshold since the last
      // update.
      if( Mathf.Abs( _distance - distance ) < distanceTreshold )
      {
        return;
      }

      _distance = distance;

      // Gives 1 at minDistance and 0 at cullDistance, for example 0.5 halfway between.
      var factor = MathX.RemapClamped( distance, minDistance, cullDistance, 1, 0 );

      MultiMesh multiMesh = Multimesh;

      if( multiMesh == null )
      {
        return;
      }

      if( cachedOrigins == null || cachedOrigins.Length != multiMesh.InstanceCount )
      {
        CacheTransforms();
      }

      if( distance >= cullDistance )
      {
        multiMesh.VisibleInstanceCount = 0;

        return;
      }

      int instances = Mathf.RoundToInt( fillCurve.Sample( factor ) * multiMesh.InstanceCount );
      instances = Mathf.Clamp( instances, 0, multiMesh.InstanceCount );

      // Example: 100 visible instances with scaleRange 0.5 give a threshold of 50, so instances 50
      // to 99 are squashed in Y, with instance 99 at a Y scale of 0.02, and each of them is
      // lowered by downMax.
      float scaleThreshold = instances * ( 1 - scaleRange );

      for( int i = 0; i < instances; i ++ )
      { 
        var b = new Basis( cachedBasis[ i * 3 ], cachedBasis[ i * 3 + 1 ], cachedBasis[ i * 3 + 2 ] );
        var t = new Transform3D( b, cachedOrigins[ i ] );

        if( i >= scaleThreshold )
        {
          var scaleFactor = MathX.RemapClamped( i, scaleThreshold, instances, 0, 1 );

          var scaled

            = t.Basis.Scaled( new Vector3( 
              1, 
              Mathf.Max( 1 - scaleFactor, 0.0001f ), 
              1
            ) );

          var scaledAndMoved = new Transform3D( 
              scaled,
              t.Origin + downMax * Vector3.Down
            );

          multiMesh.SetInstanceTransform( i, scaledAndMoved );
        }
        else
        {
          multiMesh.SetInstanceTransform( i, t );
        }
      }

      multiMesh.VisibleInstanceCount = instances;
    }
  }
}
