/*
 * Bends a mesh shaped around one set of splines so that it follows another set, inside the Godot
 * editor as well as in a running game. Each vertex is tied to every source spline by a mapping.
 * The mapping stores the vertex position and normal in the frame of a nearby curve pose, plus a
 * weight that drops with distance. The mappings are cached with the mesh geometry. Each deform
 * pass re-applies them to the target splines, blends the results by weight and writes a new mesh
 * to the output node.
 */
using Godot;
using System;

namespace Welnevio
{
  [Tool, GlobalClass, Icon("res://addons/welnevio_action_library/Icons/Spline.svg")]
  public partial class Deformer:Node3D
  {
    /// <summary>
    /// Acts as a one-shot trigger, since _Process clears it after one pass.
    /// </summary>
    [Export]
    public bool update;

    [Export]
    public bool updateAlways;

    [ExportGroup("Input")]
    [Export]public Spline[]              sourceSplines = new Spline[]{};
    [Export]public MeshInstance3D        sourceMesh;
    [Export]public bool                  updateSourceMesh;

    [ExportGroup("Output")]
    [Export]public Spline[]              deformerSplines = new Spline[]{};
    [Export]public MeshInstance3D        outputMesh;
    [Export(PropertyHint.Range, "0,1")]public float                 targetSmoothing;

    [ExportGroup("Spline Settings")]
    [Export]public float                 splineMaxDistance = 1000.0f;
    [Export]public float                 splineMinDistance;
    /// <summary>
    /// Passed with the depth below to GetClosestParameterTo when searching a curve for the
    /// parameter nearest a vertex.
    /// </summary>
    [Export]public int                   splineMappingResolution = 40;
    [Export]public int                   splineMappingDepth = 3;


    public enum WeightsMappingMethod
    {
      Max_Distance
    }

    public class DeformerMappingData
    {
      public Vector3 localPosition;
      public Vector3 localNormal;
      public float   normalizedSplineParameter;
      public float   weight;
    }

    MeshGeometry meshGeometry;
    /// <summary>
    /// Flat array of vertexCount × sourceSplines.Length entries, where the mapping for vertex i and
    /// spline s sits at i * sourceSplines.Length + s.
    /// </summary>
    DeformerMappingData[] deformerMappings = new DeformerMappingData[]{};

    /// <summary>
    /// update deforms once, updateAlways every frame; the source mappings are made on the first
    /// run and again when updateSourceMesh is ticked.
    /// </summary>
    public override void _Process( double delta )
    {
      if( ! update && ! updateAlways )
      {
        return;
      }

      // Cleared before the work so that a one-shot request runs once, while updateAlways keeps
      // later frames running.
      update = false;

      if( updateSourceMesh || meshGeometry == null )
      {
        updateSourceMesh = false;
        CreateSourceMappings();
      }

      CreateDeformed();
    }
 

    /// <summary>
    /// Finds the normalized parameter nearest the point and takes the pose at the matching point
    /// index. It then stores the position and normal in that pose's frame so they can be re-applied
    /// later to a target curve at the same parameter. The weight is left at zero for the caller to
    /// set.
    /// </summary>
    DeformerMappingData CreateSourceMapping( Spline s, Vector3 worldPosition, Vector3 worldNormal  )
    {
      var curve = s.GetCurve();

      var normalizedSplineParameter   =  curve.GetClosestParameterTo( worldPosition, splineMappingResolution, splineMappingDepth );

      var pos = curve.NormalizedToPointIndex( normalizedSplineParameter );

      var pose = curve.GetPoseByPointIndex( pos );

      var localPosition               = pose.ApplyInverse( worldPosition );
      // Only the inverse rotation is used, because a direction is not affected by translation.
      var localNormal                 = pose.rotation.Inverse() * worldNormal;


      return new DeformerMappingData()
      {
        localPosition                 = localPosition,
        localNormal                   = localNormal,
        normalizedSplineParameter     = normalizedSplineParameter,
        weight                        = 0
      };
    }
    void CreateSourceMappings()
    {  
     
      meshGeometry                    = MeshGeometry.From( sourceMesh );
      
      var vertexCount                 = meshGeometry.vertices.Count;
      var mappingAmount               = vertexCount * sourceSplines.Length;

      // The array is reused when the count is unchanged, because every entry is overwritten below.
      if( deformerMappings == null || deformerMappings.Length != mappingAmount )
      {
        deformerMappings              = new DeformerMappingData[ mappingAmount ];
      }

      Nodes.LogInfo( this, "Mappings:", deformerMappings.Length, meshGeometry );

      for( var i = 0; i < meshGeometry.vertices.Count; i++ )
      {
        var weightSum                   = 0.0f;

        for( var s = 0; s < sourceSplines.Length; s++ )
        {
          var splinePosition            =  meshGeometry.vertices[ i ];
          var splineNormal              =  meshGeometry.normals[ i ];

          var splineMapping             = CreateSourceMapping( sourceSplines[s], splinePosition, splineNormal );

          // The distance is measured from the vertex to the curve point at the parameter just
          // found.
          var position                  =  sourceSplines[s].GetCurve().PositionAt( splineMapping.normalizedSplineParameter );

          var splineDirection           =  position - splinePosition;
          var splineDistance            =  splineDirection.Length();
         
          var normalizedSplineDistance  =  MathX.NormalizeClamped( splineDistance, splineMinDistance, splineMaxDistance );

          var weight                    =  ( 1.0f - normalizedSplineDistance );

          splineMapping.weight          = weight;

          weightSum                    += weight;

          deformerMappings[ i * sourceSplines.Length + s ] = splineMapping;

        }

        // For weights 0.8 and 0.4 the sum is 1.2, and they become about 0.667 and 0.333. When
        // every weight is zero the sum is 0, so the division is skipped and they stay zero.
        if( weightSum > 0 && weightSum != 1.0f )
        {
          for( var s = 0; s < sourceSplines.Length; s++ )
          {
            deformerMappings[ i * sourceSplines.Length + s ].weight /= weightSum;
          }
        }
      }

    }

    void CreateDeformed()
    {
      // Works on a clone so that the cached source geometry stays the same between passes.
      var deformedMesh                          = meshGeometry.Clone();

      for( var i = 0; i < deformedMesh.vertices.Count; i++ )
      {
        var deformedPosition                    = Vector3.Zero;
        var deformedNormal                      = Vector3.Zero;

        for( var s = 0; s < deformerSplines.Length; s++ )
        {
          // Each target spline takes the mapping of the source spline at the same position.
          var deformerMapping                   = deformerMappings[ i * sourceSplines.Length + s ];

          var curve                             = deformerSplines[s].GetCurve();
          
          if( targetSmoothing > 0 )
          {
            // A targetSmoothing of 0.4 gives a radius of 0.2, while quality is fixed at 2.
            var rad                             = targetSmoothing * 0.5f;
            var quality                         = 2;

            var smoothedPose                    = curve.SmoothedPoseAt( deformerMapping.normalizedSplineParameter,
                                                                        rad, quality,
                                                                        targetSmoothing ); 

            // The curve's twist at the same parameter is added before the stored local values are
            // mapped back out.
            smoothedPose.ApplyTwist( curve.TwistAt( deformerMapping.normalizedSplineParameter ) );

            deformedPosition                    += smoothedPose.Apply( deformerMapping.localPosition ) * deformerMapping.weight;
            deformedNormal                      += (smoothedPose.rotation * deformerMapping.localNormal) * deformerMapping.weight;
          }
          else
          {

            var pose                            = curve.PoseAt( deformerMapping.normalizedSplineParameter );

            pose.ApplyTwist( curve.TwistAt( deformerMapping.normalizedSplineParameter ) );

            deformedPosition                    += pose.Apply( deformerMapping.localPosition ) * deformerMapping.weight;
            deformedNormal                      += (pose.rotation * deformerMapping.localNormal) * deformerMapping.weight;
          }
        }

        deformedMesh.vertices[ i ]              =  deformedPosition;
        // A weighted sum of normals is not unit length, so the blend is normalized.
        deformedMesh.normals[ i ]               =  deformedNormal.Normalized();
      }

      // The output node's mesh is replaced on every pass.
      outputMesh.Mesh                           = deformedMesh.GenerateMesh( Mesh.PrimitiveType.Triangles );
    }
  }
}
