/*
 * Builds a grass patch mesh procedurally inside the Godot editor and assigns it to a child
 * MeshInstance3D. CreatePatch prepares shared state (offset, maximum width, blade counter) and
 * then calls CreatePatchGeometry once, or once per LOD level with currentLODLevel set to that
 * level. CreatePatchGeometry walks a grid of blade cells, seeds the random engine per cell, and
 * asks CreateBlade for each blade's strip. Each blade is then transformed, filtered, given back
 * faces and blended normals, and merged into the patch. CreateBlade builds a flat strip along Y
 * and bends, twists and rolls it through a spline deformation; patch-wide turbulence, remapping
 * and scaling follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  [Icon( "res://addons/welnevio_action_library/Icons/Scatterer.svg")]
  public partial class GrassPatch:Node3D
  {
    [ExportToolButton( "(?)  Help" ,Icon="Help")] public Callable openHelpButton => Callable.From
    (
      ()=>
      {

      }
    );
    
    /// <summary>
    /// Target node for the generated mesh; CreatePatch replaces it with the child found or created
    /// under the given name.
    /// </summary>
    [Export] public MeshInstance3D output;
    /// <summary>
    /// Base seed; 1712 is added for the patch stream, and each blade cell reseeds from its grid
    /// position plus this value.
    /// </summary>
    [Export] public int seed = 1984;
    [ExportToolButton( "Create" )] public Callable createButton => Callable.From
    (
      ()=> { CreatePatch(); }
    );
    
    
    [Export] public Material material;
    [ExportGroup( "Patch" )]
    [Export] public float patchSize = 2.0f;
    /// <summary>
    /// The patch extent on X is patchSizeX + patchSize, and on Z patchSizeZ + patchSize, so
    /// patchSize acts as a shared base.
    /// </summary>
    [Export] public float patchSizeX;
    [Export] public float patchSizeZ;
    /// <summary>
    /// Fraction of each extent moved toward negative X and Z; the default (0.5, 0.5) centers the
    /// grid on the node origin.
    /// </summary>
    [Export] public Vector2 patchOffsetPosition = new Vector2( .5f, .5f );
    [Export] public bool centerPatch;
    [Export] public float patchScale = 1.0f;
    [Export] public float centerPatchComputationHeightTreshold = 0.1f;
    
    [ExportGroup( "Blades" )]
    [Export(PropertyHint.Range, "0,100")] public int blades = 20;
    /// <summary>
    /// Per-axis blade counts are added to blades, so the grid has bladesX + blades columns and
    /// bladesZ + blades rows.
    /// </summary>
    [Export(PropertyHint.Range, "0,100")] public int bladesX = 0;
    [Export(PropertyHint.Range, "0,100")] public int bladesZ = 0;
    
    /// <summary>
    /// Returns the grid blade count before filtering; when blades is 0 it first writes the smaller
    /// axis count (Z on a tie) up to at least 1. Example: blades 0, bladesX 0, bladesZ 5 sets
    /// bladesX to 1 and returns 1 * 5 = 5; blades 20 with both axes 0 gives 400.
    /// </summary>
    public int ComputeNumBlades()
    {
      if( blades == 0 )
      {
        if( bladesX < bladesZ )
        {
          bladesX = Mathf.Max( 1, bladesX );
        }
        else
        {
          bladesZ = Mathf.Max( 1, bladesZ );
        }       
      }

      return ( bladesX + blades )* ( blades + bladesZ );
    }
   
    
    /// <summary>
    /// Written during generation with the number of blades that passed the filters.
    /// </summary>
    [Export] public int X_numBlades = 0;

    [ExportGroup( "Triangles" )]
    [Export(PropertyHint.Range, "1,256")] public int bladeSegments = 3;
    [Export] public bool createBackFaces = true;
    [Export] public bool allowTrianglesOnEnds = true;
    [Export] public Curve bladeSegmentMapping = MathX.Curve( 0, 1, 0,1,0,1 );
    
    
    
    [Export] public int X_numTriangles = 0;
      
    /// <summary>
    /// Counts two triangles per segment quad of each grid blade; 3 segments and 400 blades give
    /// 2400.
    /// </summary>
    public int ComputeNumTriangles()    
    {
      return bladeSegments* 2* ComputeNumBlades();
    }
    
    [ExportGroup( "Segmentation" )]
    [Export] public int uvSegmentColumns = 1;
    [Export] public int uvSegmentRows = 1;
    [Export] public Curve uvSegmentWeightsClose = MathX.Curve(1);
    [Export] public Curve uvSegmentWeightsFar;
    [Export(PropertyHint.Range, "0,1")] public float uvSegmentDistortion = 0.5f;
    /// <summary>
    /// Upper bound on the half-width of a blade in U, applied after the distortion blend in
    /// CreateBlade.
    /// </summary>
    [Export(PropertyHint.Range, "0,0.5")] public float uvSegmentMaxRange = 0.3f;
    

    [ExportGroup( "Shape" )]
    [Export] public Curve bladeHeight = MathX.Curve( 0.4f );
    [Export] public Curve bladeInGround = MathX.Curve( 0.05f );
    [Export] public Curve bladeWidth = MathX.Curve( .05f );
    [Export] public Curve bladeWidth2;
    /// <summary>
    /// Maximum of bladeWidth, set in CreatePatch and used to normalize ring width for UVs.
    /// </summary>
    private float _maxWidth;

    [ExportGroup( "Curve" )]
    [Export] public Curve bladeBending = MathX.Curve( 0f );
    [Export] public Curve bladeBending2;
    [Export] public Curve bladeTwisting;
    [Export] public Curve bladeTwisting2;
    [Export] public Curve rolling = MathX.Curve( 0f );
    [Export] public Curve rolling2;

    [ExportGroup( "Offset" )]
    [Export] public Curve positionJitter = MathX.Curve( 0.05f );
    [Export] public Curve positionJitterX = MathX.Curve( 0.05f );
    [Export] public Curve positionJitterZ = MathX.Curve( 0.05f );

    [ExportGroup( "Scale" )]
    [Export] public Curve bladeScale = MathX.Curve( 1.0f );
    [Export] public Curve scaleByDistanceX = MathX.Curve( 1.0f );
    [Export] public Curve scaleByDistanceZ = MathX.Curve( 1.0f );

    [Export] public Curve xRemapper;
    [Export] public Curve yRemapper;
    [Export] public Curve zRemapper;

    [Export] public Curve scaleXZForY;
    [Export] public Curve scaleXForY;
    [Export] public Curve scaleZForY;

    [ExportGroup( "Rotation" )]
    [Export] public Curve yawRotation = MathX.Curve( 0, 1, 0,1, 0,1 );
    [Export] public Curve randomRotation = MathX.Curve( 0, 20, 0,1, 0,1 );

    [ExportGroup( "Noise" ) ]
    [Export] public Curve vertexTurbulenceAmount = MathX.Curve( 0, 0, 0,1, 0,1 );
    [Export] public Curve vertexTurbulenceScale = MathX.Curve( 1, 1, 0,1, 0,1 );
    [Export] public Curve vertexTurbulenceScaleX = MathX.Curve( 1, 1, 0,1, 0,1  );
    [Export] public Curve vertexTurbulenceScaleY = MathX.Curve( 1, 1, 0,1, 0,1  );
    [Export] public Curve vertexTurbulenceScaleZ = MathX.Curve( 1, 1, 0,1, 0,1  );

    [ExportGroup( "Normals" )]
    [Export] public Curve normalBlending = MathX.Curve( 0.5f );
    [Export] public Curve normalBlendingAmountOverY = MathX.Curve( 1 );
    [Export] public Vector3 normalBlendingDirection = Vector3.Up;
    
    [ExportGroup( "Filter" )]
    [Export(PropertyHint.Range, "0,1")] public float filterTreshold = 1.0f;
    [Export] public Vector2 filterScale = new Vector2( 1,1 );
    [Export] public Vector2 filterOffset = new Vector2( 0,0 );
    [Export] public Vector2 positionToFilter = new Vector2( 0,0 );

    [ExportGroup( "LOD Levels" )]
    [Export] public GrassPatchLODLevel[] lodLevels = new GrassPatchLODLevel[0];
    /// <summary>
    /// -1 selects the base settings; other values index lodLevels after clamping. CreatePatch sets
    /// it while building LOD meshes and restores it afterwards.
    /// </summary>
    [Export] public int currentLODLevel = -1;
    [Export] public bool generateLODMesh = false;
    [Export] public float customLODEdgeLength = 0f;
    [Export] public int lodLerpSteps = 2;
    [Export] public Curve lowCurve = MathX.Curve( 0,1,0,1,0,1 );
    [Export] public Curve highCurve = MathX.Curve( 0,1,0,1,0,1 );

    /// <summary>
    /// True while CreatePatch is running, including across its awaits in the LOD branch.
    /// </summary>
    public bool isCreating = false;

    /// <summary>
    /// Offset added to every blade position, computed in CreatePatch from extents and
    /// patchOffsetPosition.
    /// </summary>
    private Vector3 _patchOffset = Vector3.Zero;
    
    private bool debugBlade = false;

    public async Task CreatePatch( string patchName = null )
    { 
      isCreating = true;
      
      // With no blades on any axis the grid is empty, so generation stops before touching the
      // output node.
      if ( blades == 0 && bladesX ==0 && bladesZ == 0 )
      {
        isCreating = false;
        return;
      }
      
      // Same normalization as ComputeNumBlades, so the grid loops below see at least one column
      // and one row.
      if ( blades == 0 )
      {
        if( bladesX < bladesZ )
        {
          bladesX = Mathf.Max( 1, bladesX );
        }
        else
        {
          bladesZ = Mathf.Max( 1, bladesZ );
        }       
      }  
      
      // CreatePatchGeometry and CreateBlade read lodLevels.Length, so a null array is replaced by
      // an empty one.
      if ( lodLevels == null )
      {
        lodLevels = new GrassPatchLODLevel[ 0 ];
      } 

      
      output = Nodes.GetOrCreateChild<MeshInstance3D>( this, patchName );
      
      new LCG().SetSeed( 1712 +seed );
      // Example: patchSize 2, patchSizeX 0, offset 0.5 gives -1 on X, so cell centres from 0.05 to
      // 1.95 land at -0.95 to 0.95.
      _patchOffset = new Vector3(
        -( patchSizeX + patchSize )* patchOffsetPosition.X,
        0,
        -( patchSizeZ + patchSize )* patchOffsetPosition.Y
      );
    
      _maxWidth = MathX.CurveMaximum( bladeWidth, 20 );
      
      // Reset here because CreatePatchGeometry only increments it, and in the LOD branch it
      // accumulates over all levels.
      X_numBlades = 0;
  
      
      if ( ! generateLODMesh )
      {
        var mg = CreatePatchGeometry();
        // Indices come in triples, one per triangle.
        X_numTriangles = mg.indices.Count/3;
        
        output.Mesh = mg.GenerateMesh(  Mesh.PrimitiveType.Triangles, null, true  );

        Mesh mesh = output.Mesh;
        
        mesh.SurfaceSetMaterial( 0, material );
       
        output.Name = patchName;
      }
      else
      {
        // Saved because the loop below overwrites currentLODLevel; it is restored after the try
        // block, also when an exception was logged.
        var cachedCurrentLODLevel = currentLODLevel;  
        
        try
        {
          List< MeshGeometry > mgs = new List<MeshGeometry>();
          int numTris = 0;
          var timer = Nodes.StartAsyncTimer( this);
          // Base LOD edge length is average blade height times average scale over the segment
          // count, e.g. 0.4 * 1 / 3 ≈ 0.133.
          var edgeLength = MathX.CurveAverage( bladeHeight, 20 ) * MathX.CurveAverage( bladeScale, 20 )/ bladeSegments;
          if ( customLODEdgeLength > 0 )
          { 
            edgeLength = customLODEdgeLength;
          }
          Nodes.LogInfo( this, "Edge Length", edgeLength );
          // Runs lodLevels.Length + 1 times: index -1 builds the full-detail mesh, then one mesh
          // per LOD level, in that order.
          for( int i = 0; i < lodLevels.Length + 1; i ++ )
          {
            // Awaiting the timer between levels splits the work across several waits instead of
            // one long block.
            timer = await Nodes.WaitForAsyncTimer( this, timer );

            var index = i - 1;
            
            // CreatePatchGeometry and CreateBlade read this field to pick the level's filter,
            // segment count, scale, width and turbulence.
            currentLODLevel = index;

            float lodEdgeLengthScale = 1;
            if ( index >= 0 )
            {
              lodEdgeLengthScale = lodLevels[ index ].lodEdgeLengthScale;
            }
            var mg = CreatePatchGeometry();
            // Each level stores its own edge length, scaled by the level's lodEdgeLengthScale; the
            // base mesh uses scale 1.
            mg.lodEdgeLength = edgeLength* lodEdgeLengthScale;
            numTris += mg.vertices.Count;

            mg.ApplyTranslation( new Vector3( 0,0,0 )  );

            mgs.Add( mg );
       
          } 

          
          X_numTriangles = numTris;
          LODLerpingData lldata = null;
          
          // With lodLerpSteps at 0 or below no lerping data is built and null is passed to the LOD
          // mesh generator.
          if ( lodLerpSteps > 0 )
          {
            lldata = new LODLerpingData();

            lldata.lowerLevelWeights = lowCurve;
            lldata.higherLevelWeights = highCurve;
            lldata.lerpSteps = lodLerpSteps;
          }

          
          output.Mesh = MeshGeometry.GenerateTrianglesLODMesh( mgs, lldata );

          output.Mesh.SurfaceSetMaterial( 0, material );
          output.Name = patchName;
        }
        catch( System.Exception e )
        {
          Nodes.LogError( this, e );
        }

        currentLODLevel = cachedCurrentLODLevel; 
      }
      
      isCreating = false;
    }

    
    /// <summary>
    /// Produces the merged geometry of all surviving blades for the current LOD level, then applies
    /// patch-wide turbulence, remaps and scaling.
    /// </summary>
    MeshGeometry CreatePatchGeometry()
    {
      LCG random = new LCG();

      random.SetSeed( 1712 + seed );
      
      MeshGeometry mg = new MeshGeometry( true, true, false, false );

  
      
      // Cell size per axis; e.g. extent 2 with 20 blades gives 0.1, and blades sit at cell centres
      // 0.05, 0.15, and so on.
      float xSpacing = ( patchSizeX + patchSize )/ ( bladesX + blades );
      float zSpacing = ( patchSizeZ + patchSize )/ ( bladesZ + blades );

      int numBlades1 = bladesX + blades;
      int numBlades2 = bladesZ + blades;
      
      for( int i = 0; i < numBlades1; i ++ )
      {
        var xLocal = ( i +.5f )* xSpacing;
      
        for( int j = 0; j < numBlades2; j ++ )
        {
          
          var zLocal = ( j + .5f )* zSpacing;

          // Reseeding per cell makes every blade's random values depend only on its grid position
          // and seed, so the same blade gets the same shape at every LOD level.
          random.SetSeed( i * 11223 + j* 12895 + seed );
          Vector3 localBladeRestPosition = new Vector3( xLocal,0,zLocal );

          // yawRotation samples are treated as turns: 1 is a full 2π rotation around Y.
          float yaw  = random.Sample( yawRotation ) * Mathf.Pi *2;
          float bendingFactor = random.Sample( randomRotation );
          float T = random.Sample( normalBlending );

          // randomRotation gives a lean in degrees; a random share of it is then split between the
          // tip (X rotation) and the base (Z rotation), which always add up to allBend.
          float allBend = random.Next() * Mathf.DegToRad( bendingFactor);

          float tip = random.Next() * allBend;
          float base_ = allBend- tip;
          

          // Jitter is a random direction on the XZ unit circle scaled by positionJitter, plus
          // independent per-axis offsets.
          var positionNoise = (  Math3D.OnCircleXZ( random.Next() * MathF.PI * 2, 1) )  
            * random.Sample( positionJitter );
          positionNoise.X += random.Sample( positionJitterX );
          positionNoise.Z += random.Sample( positionJitterZ );

          var translation = localBladeRestPosition + _patchOffset + positionNoise;

          // Perlin value at the scaled and offset blade position; subtracting GlobalPosition
          // scaled by positionToFilter lets the noise pattern follow the node's placement.
          var globalTranslation =(
            Noise.PerlinXZ( 
              Math3D.XYasXZ( filterScale ) 
              * translation 
            + Math3D.XYasXZ( filterOffset  ) 
            + -GlobalPosition * Math3D.XYasXZ( positionToFilter )
          )
            
          );
        
          Transform3D transform = new Transform3D(
            new Basis(
            Math3D.RotateY( yaw ) * Math3D.RotateX( tip )* Math3D.RotateZ( base_ )
            ),
            translation
          );

          debugBlade = X_numBlades < 10; 

          // The blade is built before either filter check, so its random draws come first and the
          // LOD filter draw below sees the same position in the sequence at every level.
          MeshGeometry bld = CreateBlade( random, translation ); 

          if ( bld.numNormals == 0 || bld.numUVs == 0 )
          {
            Nodes.LogInfo( this, "Invalid mg" );
          }

          if ( globalTranslation > filterTreshold )
          {
            continue;
          }

          // Values below -1 count as the base level and values past the array end use the last
          // level.
          int levelIndex = Mathf.Clamp( currentLODLevel, -1, lodLevels.Length- 1 ); 
          if ( levelIndex != -1 )
          {
            float filter = lodLevels[ levelIndex ].filter;
            // The level's filter is the share of blades kept; 0.25 keeps roughly one blade in
            // four.
            if ( random.Next() >= filter )
            {
              continue;
            }
          }
          
          bld.ApplyTransform( transform );
          
          MeshGeometry flipped = null;
          if ( createBackFaces )
          {
            // Cloned after the transform but before normal blending, so the back face is blended
            // separately after its normals are flipped.
            flipped = bld.Clone();
          }
          // The front face's Y range is used for both faces, so front and back blend over the same
          // heights.
          Range yRange = bld.GetRangeY();
          bld.BlendNormalsOverY( normalBlendingDirection, T, yRange.min, yRange.max, normalBlendingAmountOverY );  
        

          mg.Add( bld);
          
          if ( createBackFaces )
          {
            flipped.FlipNormalDirection();
            flipped.BlendNormalsOverY( normalBlendingDirection, T, yRange.min, yRange.max, normalBlendingAmountOverY );  
            mg.Add( flipped );
          }
          
          X_numBlades ++;
        }
      }
        
      if ( mg.numNormals == 0 || mg.numUVs == 0 )
      {
        Nodes.LogInfo( this, "Invalid mg" );
      }


      if ( centerPatch )
      {
        int smax = 100000;
        float spatchComputationHeight = centerPatchComputationHeightTreshold;
        // The box reaches ±100000 on X and Z and from -100000 up to
        // centerPatchComputationHeightTreshold on Y, and is passed as the bounds for centering.
        Box3 b = Box3.Create( 
          new Vector3( -smax, -smax, -smax ),
          new Vector3( smax, spatchComputationHeight, smax )
        ); 
        mg.CenterMesh( true, false, true, b);
      }
      
      if ( vertexTurbulenceAmount != null )
      {
        // These draws continue the sequence seeded for the last grid cell, so they depend on the
        // seed and grid size.
        var turbulence = random.Sample( vertexTurbulenceAmount );
        // A null uniform scale curve counts as 1; the per-axis curves below multiply onto it.
        var turbulenceScale = Vector3.One*( vertexTurbulenceScale == null ? 1f: random.Sample( vertexTurbulenceScale ) );

        // The active LOD level multiplies the turbulence amount by its turbulenceScale.
        int turbulenceLevel = Mathf.Clamp( currentLODLevel, -1, lodLevels.Length - 1 );

        if ( turbulenceLevel != -1 )
        {
          turbulence *= lodLevels[ turbulenceLevel ].turbulenceScale;
        }


        if ( vertexTurbulenceScaleX != null )                          
        { 
          turbulenceScale.X *= random.Sample(vertexTurbulenceScaleX );
        }
        if ( vertexTurbulenceScaleY != null )
        {
          turbulenceScale.Y *= random.Sample(vertexTurbulenceScaleY );
        }
        if ( vertexTurbulenceScaleZ != null )
        {
          turbulenceScale.Z *= random.Sample(vertexTurbulenceScaleZ );
        }

        mg.Turbulence( turbulence,  turbulenceScale,  Vector3.Zero );
      }

      if ( xRemapper != null )
      {
        mg.RemapX( xRemapper );
      }
      if ( yRemapper != null )
      {
        mg.RemapY( yRemapper );
      }
      if ( zRemapper != null )
      {
        mg.RemapZ( zRemapper );
      }

      if ( scaleXZForY != null )
      {
        mg.ScaleXZForY( scaleXZForY );
      }
      if ( scaleXForY != null )
      {
        mg.ScaleXForY( scaleXForY );
      }
      if ( scaleZForY != null )
      {
        mg.ScaleZForY( scaleZForY );
      }


      // Applied last, so the remap and scale-for-Y curves above act on unscaled coordinates.
      if ( patchScale != 1 )
      {
        mg.ApplyScale( patchScale );
      }

      return mg;


    }

    /// <summary>
    /// Builds one blade as a vertical strip in the XY plane, rising from -inGround, then bends,
    /// twists and rolls it by deforming it from a straight spline onto a bent one.
    /// </summary>
    private MeshGeometry CreateBlade( RandomEngine random, Vector3 position )
    {
      // Local copy so an active LOD level can override the segment count without changing the
      // field.
      int bladeSegments = this.bladeSegments;

      int lodIndex = Mathf.Clamp( currentLODLevel, -1, lodLevels.Length- 1 ); 

      float bladeScaleMultiplier = 1;
      float bladeWidthMultiplier = 1;

      if ( lodIndex != -1 )
      {
        bladeSegments = lodLevels[ lodIndex ].bladeSegments;
        bladeScaleMultiplier = lodLevels[ lodIndex ].bladeScaleMultiplier;
        bladeWidthMultiplier = lodLevels[ lodIndex ].bladeWidthMultiplier; 
      }

      var mg = new MeshGeometry( true, true, false, false );

      
      float inGround = random.Sample( bladeInGround );
      float height = random.Sample( bladeHeight );

      // Total length includes the buried part; only height is scaled below, so y runs from
      // -inGround up to height * distanceScale - inGround.
      height += inGround;

      // Position relative to patch extent, made absolute: extent 2 and x 0.5 give 0.25; with a
      // centered patch values stay in 0..0.5.
      var restPosition = new Vector2(
        position.X/( patchSizeX + patchSize ),
        position.Z/( patchSizeZ + patchSize )
      );

      restPosition = restPosition.Abs();

      float restLength = restPosition.Length();

      float distanceScale = scaleByDistanceX.Sample( restPosition.X )* scaleByDistanceZ.Sample( restPosition.Y );

      var scaleByNoise = random.Sample( bladeScale );

      distanceScale *= scaleByNoise;

      distanceScale *= bladeScaleMultiplier;
 
     height *= distanceScale ;

      bool allowEndsTriangle = false;
      bool allowEndsStart = false;
      bool allowEndsEnd = false;

      float bendingRandom = random.Next();
      float twistRandom = random.Next();

      // These hold the min and max corners of the UV cell; without segmentation they stay (0,0)
      // and (1,1).
      Vector2 uvColumnMinMax = new Vector2( 0 , 0 );
      Vector2 uvRowMinMax = new Vector2( 1 , 1 );

      int uvSegments = uvSegmentRows * uvSegmentColumns;

      if ( uvSegments > 1 )
      {
          // A uniform pick used when no close-weight curve is set; the weighted pick below
          // replaces it otherwise.
          int randomUVSegment = random.IntegerExclusive( uvSegments ); 
          
          if ( uvSegmentWeightsClose != null )
          {
            List< float > col = MathX.GetCurveWeights( uvSegmentWeightsClose, uvSegments ); 

            if ( uvSegmentWeightsFar != null )
            {

              List< float > far = MathX.GetCurveWeights( uvSegmentWeightsFar, uvSegments );

              float factor =  restLength;

              for( int i = 0; i < uvSegments; i ++ )
              {
                // Close weights blend toward far weights by distance from the patch origin,
                // reaching the far weights at restLength 1.
                col[i] += (far[i]- col[i])* factor;
              }   
            }

            
            
            randomUVSegment = random.IndexFromUnnormalizedWeights( col );
          }
          

          // Cells are numbered row by row: with 2 columns and 2 rows, index 3 is column 1, row 1,
          // giving min (0.5, 0.5) and max (1, 1).
          int uvCol = randomUVSegment % uvSegmentColumns;
          int uvRow = Mathf.FloorToInt( randomUVSegment / uvSegmentColumns );

          float widthUV = 1f/ uvSegmentColumns ;
          float heightUV = 1f/ uvSegmentRows ;

          uvColumnMinMax.X = uvCol * widthUV;
          uvColumnMinMax.Y = uvRow * heightUV ;

          uvRowMinMax = uvColumnMinMax + new Vector2( widthUV, heightUV );
      }

      allowEndsTriangle = allowTrianglesOnEnds;

      if ( lodIndex != -1 )
      { 
        // The LOD level's tri-state setting is resolved against the patch-wide
        // allowTrianglesOnEnds.
        allowEndsTriangle = TrilleanLogic.ToBool( lodLevels[ lodIndex ].allowTrianglesOnEnd, allowEndsTriangle );
      }

      // Creates bladeSegments + 1 rings from base to tip, two vertices each unless an end
      // collapses.
      for( int i = 0; i <= bladeSegments ; i ++ )
      {
        float t = ((float) i)/  bladeSegments;

       
       
        // The mapping curve redistributes rings along the height; the default curve leaves t
        // linear.
        t = bladeSegmentMapping.Sample( t );


        float it = 1-t;
        
        float y =  height* t - inGround;

        var bwx =  ( bladeWidth2 == null ? bladeWidth: bladeWidth2 );
        
        // Width is sampled with 1 - t and blended between the two width curves by a per-blade
        // random factor.
        float width =Mathf.Lerp( bladeWidth.Sample( it ) , bwx .Sample( it ), bendingRandom );
        
      width *= distanceScale;
      width *= bladeWidthMultiplier;

        int z = 0;
 
        Vector3 norm = Vector3.Back;

        // Rings thinner than 0.005 at the first or the last ring collapse to one centre vertex,
        // and the index loop below shifts by one to match.
        if ( allowEndsTriangle && width < 0.005f ) 
        {
          if ( i == 0 || i == bladeSegments )
          {
            mg.vertices.Add( new Vector3( 0, y, z ) );
            mg.normals.Add( norm );     
            mg.uvs.Add( 
              MapUV( new Vector2( 0.5f,  it ), uvColumnMinMax, uvRowMinMax )
            );


            if ( i == 0 )
            {
              allowEndsStart = true;
            }
            if ( i == bladeSegments )
            {
              allowEndsEnd = true;
            }

            continue;
          }
        }
        
        mg.vertices.Add( new Vector3( -width, y, z ) );
        mg.vertices.Add( new Vector3(  width, y, z ) );
        mg.normals.Add( norm );     
        mg.normals.Add( norm ); 
      
       
      
        Vector2 uvMin = uvColumnMinMax;
        Vector2 uvMax = uvRowMinMax;

        // U half-width blends the width relative to _maxWidth toward 1 by uvSegmentDistortion,
        // then scales by uvSegmentMaxRange. Example: width equal to _maxWidth gives 0.3 and U from
        // 0.2 to 0.8; width 0 with distortion 0.5 gives 0.15 and U from 0.35 to 0.65.
        Vector2 widthUV = new Vector2(
          width/ _maxWidth,
          1
        );

        widthUV = Math2D.Lerp( widthUV, Vector2.One, uvSegmentDistortion );
        widthUV *= uvSegmentMaxRange;

        // V is 1 - t, so V is 1 at the base ring and 0 at the tip before cell mapping.
        mg.uvs.Add( 
         MapUV( new Vector2( -widthUV.X + 0.5f,  it ), uvMin, uvMax )
        );

        mg.uvs.Add( 
         MapUV( new Vector2( widthUV.X + 0.5f,  it ), uvMin, uvMax )
        );
      }

      // Ring i normally starts at vertex 2i. With a collapsed start, later rings shift down by
      // one: for 3 segments the apex is 0 and ring 1 is 1–2, so segment 1 uses quad 1,2,3,4.
      for( int i = 0; i < bladeSegments; i ++ )
      {
        int index = i * 2;

        if ( allowEndsStart && index != 0 )
        {
          index --;
        }

        if ( i == 0 && allowEndsStart )
        {
          mg.AddTriangle( index, index + 1, index + 2, false );
        }
        else if ( i == bladeSegments - 1 && allowEndsEnd )
        {
          // Collapsed end: the last ring is one vertex at index + 2; with 3 segments and no
          // collapsed start this is triangle 5,4,6.
          mg.AddTriangle( index + 1, index, index + 2, false );
        }
        else
        {
          mg.AddQuad( index, index + 1, index + 2, index + 3, false );
        }
      }

      // The straight source spline runs along Y over the full blade length, matching the strip's
      // vertex heights.
      float from = height* 0f - inGround;
      float to = height* 1.0f - inGround;

      var point0 = new Vector3( 0,from,0 ) ;
      var point1 = new Vector3( 0,to, 0 );
      
      var segments = new List< Vector3 >()
      {
        point0, point1
      };

      SplineCurve sourceSpline = new SplineCurveCreator().Create( segments );

      sourceSpline.AutoOrientateByTangents( Vector3.Back, false, 0f );

      List< Vector3 > bentPoints = new List< Vector3 >();

      // At least two control points, and twice the segment count so the bend is sampled finer than
      // the rings.
      int bendingPoints = Mathf.Max( 2, bladeSegments* 2 );

      for( int i = 0; i < bendingPoints; i ++ )
      {
        float t = i/( (float) bendingPoints -1 );
        
        var y = height* t - inGround;
        
        var c1 = bladeBending2 != null ? bladeBending2 : bladeBending;

        float it = 1-t;

      // Bend offset is blended between the two bending curves by the per-blade twist factor,
      // negated via Forward.Z so positive curve values lean toward -Z, and scaled with the blade.
      var z =Mathf.Lerp( bladeBending.Sample( it ) , c1.Sample( it ), twistRandom );

      z *= Vector3.Forward.Z;
      z *= distanceScale;

        Vector3 bentPoint = new Vector3( 
          0, y,  
          z
        );

        bentPoints.Add( bentPoint );
      }

          
      

      SplineCurve bentSpline = new SplineCurveCreator().Create( bentPoints );

      var points = bentSpline.points;

      if ( bladeTwisting != null )
      {

        for( int i = 0; i < points.Count; i ++ )
        {
          // Uses the same t as the bent points, so each twist lines up with its control point.
          float t = i/( (float) bendingPoints -1 );
          float it = 1-t;

       
          Curve twistCurve2 = bladeTwisting2 == null ? bladeTwisting: bladeTwisting2;
          
          float twist = Mathf.Lerp( bladeTwisting.Sample( it ) , twistCurve2.Sample( it ), twistRandom );
          points[ i ].twist = twist;
        }
      }



      // Re-orienting after twist values are set so the point frames reflect them before rolling.
      bentSpline.AutoOrientateByTangents( Vector3.Back, false, 0f );

    
      float rollRandom = random.Next();
      
      for( int i = 0; i < points.Count -1; i ++ )
      {
        // Divides by Count - 2, so t reaches 1 at the last rolled point; with only two points the
        // single rolled point gets t 0.
        float t = ((float) i)/ Mathf.Max( 1, points.Count - 2 );
  
        var roll2 = rolling2 == null ? rolling: rolling2;

        float roll1Value = rolling.Sample( t );
        float roll2Value = roll2.Sample( t );

        float roll = Mathf.Lerp( (float)roll1Value , roll2Value, rollRandom );
 
        // Each roll rotates all later points about point i, so rolls accumulate toward the tip.
        RollSpline( points, i, roll );  

      }

      var sdm = new SplinesDeformModifier();

      sdm.sourceSplines = new SplineCurve[]{ sourceSpline };
      sdm.targetSplines = new SplineCurve[]{ bentSpline };
      sdm.settings = new SplinesDeformerSettings();

      // Moves the strip from the straight spline's frame onto the bent, twisted and rolled spline.
      mg = sdm.Modify( mg );

      return mg;

    }
    


    /// <summary>
    /// Rotates every point after start around the start point's position about X; the angle is
    /// amount degrees divided by the point count, e.g. 30 over 6 points gives 5° per call.
    /// </summary>
    private void RollSpline( List< SplineCurvePoint > points, int start, float amount )
    {
      var rotationPoint = points[ start ].position;
      
      var singleAngle = Mathf.Pi/180 * amount / points.Count;
      var q = Math3D.RotateX( singleAngle ).Normalized(); 

      for( int i = start + 1; i < points.Count; i ++ )
      {
        points[ i ].RotateAround( q, rotationPoint );
      }
    }

    /// <summary>
    /// Clamps uv to 0..1 and maps it linearly into the rectangle from min to max; (0.5, 1) in cell
    /// (0.5,0.5)–(1,1) becomes (0.75, 1).
    /// </summary>
    Vector2 MapUV( Vector2 uv, Vector2 min, Vector2 max )
    {
      uv = Math2D.Clamp01( uv );

      return Math2D.Map( 
        uv, 
        Vector2.Zero, 
        Vector2.One, 
        min, 
        max );
    }
  }
   
}
