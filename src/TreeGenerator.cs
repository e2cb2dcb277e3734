/*
 * Generates a tree in the editor in two passes. GenerateBranches grows a hierarchy of TreeBranch
 * records level by level, each backed by a Spline node under a structure child. GenerateMesh turns
 * those splines into tube meshes for branches and textured quads for leaves. Branches live in
 * _branches and point to parents and children by list index, so a branch's index must match its
 * place in that list. An octree of branch bounds lets each new branch be re-placed when it runs
 * too close to others, and both passes yield between frames when their time budget runs out.
 */
using Godot;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welnevio;


namespace Welnevio;


[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/Scatterer.svg")]
public partial class TreeGenerator:Node3D
{
    [Export] public float rootRadius;
    [Export] public float rootHeight;
    /// <summary>
    /// Sampled as weights to choose where along the parent a child starts; the chosen value is then
    /// used as the parameter into the parent's curve.
    /// </summary>
    [Export] public Curve branchPosition;
    [Export] public int maxLevel = 4;
    /// <summary>
    /// Sampled at the parent's normalized level and rounded to give each parent's child count, so a
    /// sample of 2.6 gives 3 children.
    /// </summary>
    [Export] public Curve levelToChildBranches;
    [Export] public Curve levelToSubdivisionNoise;
    [Export] public Curve subdivisionNoiseRange;
    [Export] public Curve radiusScale;
    [Export] public Curve heightScale;
    [Export] public Curve siblingRotationVariance;
    [Export] public Curve rotationPerLevel;
    [Export] public Curve rotationVariation;
    [Export] public int radialSegments = 8;
    [Export] public int minRadialSegements = 3;
    [Export] public int maxRadialSegments = 64;
    [Export] public Curve radialSegementsMultiplier;
    [Export] public bool avoidClusters = true;
    [Export] public float minClusterDistance = 1.0f;
    [Export] public float noise = 0.1f;
    [Export] public TubeGeometrySettings branchSettings;
    [Export] public TubeShape[] shapes;
    [Export] public Material branchMaterial;
    [Export] public Material leavesMaterial;
    /// <summary>
    /// Leaf textures form a rows-by-columns atlas, and each leaf picks one cell at random.
    /// </summary>
    [Export] public int leavesRows = 4;
    [Export] public int leavesColumns = 4;

    [Export] public bool hideStructureWhenMeshWasBuild = true;


    /// <summary>
    /// Base of every branch's startSeed; with randomizeSeed it is replaced by a value from 0 to
    /// 10000 on each structure run.
    /// </summary>
    [Export] public int seed = 1998;
    [Export] public bool randomizeSeed;
    [Export] private bool _generating;


    /// <summary>
    /// Exported copy of the branch list so the structure survives saving; GenerateMesh falls back
    /// to it when _branches is empty.
    /// </summary>
    [Export] public TreeBranch[] branches = System.Array.Empty<TreeBranch>();
    /// <summary>
    /// Working list; TreeBranch.parent and children hold indices into it, and GenerateBranch sets
    /// each index to the list count just before adding, so index and position agree.
    /// </summary>
    private List<TreeBranch> _branches = new List<TreeBranch>();

    /// <summary>
    /// Shared generator; GenerateBranch reseeds it per branch, so a branch's own draws depend on
    /// its startSeed rather than on how many draws came before.
    /// </summary>
    SeedableRandomEngine random;


    /// <summary>
    /// These editor buttons start the async work without awaiting it; only the combined button
    /// wraps it in a try that logs exceptions.
    /// </summary>
    [ExportToolButton( "Generate Branches Structure" )]
    public Callable GenerateBranchesButton => Callable.From( () => { GenerateBranches(); } );
    [ExportToolButton( "Generate Branches Mesh" )]
    public Callable GenerateMeshButton => Callable.From( () => { GenerateMesh(); } );

    [ExportToolButton( "Generate Branches And Mesh" )]
    public Callable GenerateBranchesMeshButton => Callable.From( () => { GenerateBranchesAndMesh(); } );

    [Export] public Node deselecter;

    [Export] public bool useDebugSingleMeshGeneration = false;


    [Export] public int leavesLevel = 3;
    [Export] public Vector3 leavesEulerRotationPre = Vector3.Zero;
    [Export] public Vector3 leavesEulerRotationPost = Vector3.Zero;
    [Export] public float leafSize = 1.0f;
    [Export] public Curve leafSizeScaleVariance;
    [Export] public Curve leavesDensity;
    [Export] public float leavesNormalBlending = 0.5f;
    [Export] public Curve leavesBlendCurve;
    [Export] public float leavesStartBlend = 4;
    [Export] public float leavesEndBlend = 8;

    /// <summary>
    /// Set at the end of GenerateMesh from the merged branch geometry, so leaf triangles are not
    /// counted.
    /// </summary>
    [Export] public int numTriangles = 0;



    async Task GenerateBranchesAndMesh()
    {
        try
        {
            if( useDebugSingleMeshGeneration )
            {
                await this.RequestNextFrame();
            }
            await GenerateBranches();
            await GenerateMesh();
        }
        catch( Exception e )
        {
            this.LogError( e );
        }
    }




    /// <summary>
    /// Builds either one combined branch mesh and one combined leaf mesh, or, in debug mode, one
    /// MeshInstance3D per branch and per leaf. Without a GenerateBranches run in this session it
    /// uses the saved branches and a generator seeded with seed.
    /// </summary>
    async Task GenerateMesh()
    {
        // The result of every WaitIfExceeded call below is assigned back to this timer, which
        // carries the frame budget through both loops.
        double time = Async.StartTimer();

        // After a reload only the saved branches are left; the mesh pass reads them from there.
        if( _branches.Count == 0 ){ _branches = branches.ToList(); }
        random ??= LCG.WithSeed( seed );

        MeshGeometry mg = new MeshGeometry(true, true, false, false );


        this.GetDirectChildren<MeshInstance3D>().ForEach( m => m.SelfDestroy( true ) );

        if( useDebugSingleMeshGeneration )
        {
            this.GetDirectChildren<MeshInstance3D>().ForEach( m => m.SelfDestroy( true ) );
        }
        else
        {
            this.GetAll<MeshInstance3D>( null, true ).ForEach( m => m.SelfDestroy( true ) );
        }

        // Branch pass: each branch becomes its own tube geometry, merged into mg or, in debug
        // mode, given its own MeshInstance3D with a frame yield every fifth branch.
        for( int i = 0; i < _branches.Count; i ++)
        {
            time = await Async.WaitIfExceeded( time, this, processTimePerFrame );
            MeshGeometry mmg = CreateBranchMesh( _branches[i] );

            if( useDebugSingleMeshGeneration )
            {
                MeshInstance3D mi = this.CreateChild<MeshInstance3D>( "Branch Mesh @" + _branches[i].index  );
                mi.Mesh = mmg.GenerateMesh();
                mi.SetSurfaceOverrideMaterial( 0, branchMaterial );

                if( i % 5 == 0 )
                {
                    await this.RequestNextFrame();
                }
            }
            else
            {
                mg.Add( mmg );
            }
        }


        MeshGeometry leavesMG = new MeshGeometry( true, true, false, false ); 
      

        for( int i = 0; i < _branches.Count; i ++)
        {
            time = await Async.WaitIfExceeded( time, this, processTimePerFrame );
            TreeBranch tb = _branches[i];
            

            // Only branches at leavesLevel or deeper get leaves; with the default 3 and maxLevel 4
            // that means levels 3 and 4.
            if( tb.level < leavesLevel )
            {
                continue;
            }

            // Leaf count scales with branch height over leaf size times a density sample; height
            // 2, leafSize 1 and a sample of 1.6 give 3.2, so the loop runs j = 0..3.
            var numLeaves = tb.height / leafSize * random.Sample( leavesDensity );


            // The meshes are children of the generator, so they are built in its space.
            var spline = tb.GetSpline( this );
            var curve = spline.GetCurveIn( this ); 

            for( int j = 0; j < numLeaves; j ++ )
            {
                // Spreads the ceil(numLeaves) leaves from t=0 to t=1 along the spline; a single
                // leaf sits at t=0.
                float t = j / Mathf.Max( 1, Mathf.Ceil( numLeaves ) - 1 );

                MeshGeometry leafGeometry = new MeshGeometry(true, true, false, false );

                // Picks one atlas cell, numbered row by row, so with 4 columns ti = 6 gives column
                // 2, row 1.
                int ti = random.IntegerExclusive( leavesRows * leavesColumns );

                int ci = ti % leavesColumns;
                int ri = ti / leavesColumns;

                // UV corner and size of that cell in 0..1 space; in a 4x4 atlas, cell (2,1) spans
                // (0.5,0.25) to (0.75,0.5).
                Vector2 leavePosition = new Vector2( ci, ri ) / new Vector2( leavesColumns, leavesRows );             
                Vector2 leaveSize = Vector2.One / new Vector2( leavesColumns, leavesRows );
                var poseAtPoint = curve.PoseAt( t );

                // Each leaf gets a fully random orientation; only its position comes from the
                // spline pose.
                var rotX = random.Range( 0, 360.0f );
                var rotY = random.Range( 0, 360.0f );
                var rotZ = random.Range( 0, 360.0f );

                float leafSizeChange = leafSize * random.Sample( leafSizeScaleVariance, 1, 1 );                   

                leafGeometry.AddQuad( 
                     Math3D.FromEulerDegrees(
                        new Vector3( rotX, rotY, rotZ )
                    ),
                    leafSizeChange,
                    leavePosition,
                    leavePosition + leaveSize,
                    poseAtPoint.position                                
                );
                leafGeometry.BlendNormalsOverY( Vector3.Up, leavesNormalBlending, leavesStartBlend, leavesEndBlend, leavesBlendCurve );

                if( useDebugSingleMeshGeneration )
                {
                    time = await Async.WaitIfExceeded( time, processTimePerFrame );
                    MeshInstance3D mmi = this.CreateChild<MeshInstance3D>( "Leaves Mesh @" + tb.index + "." + j );
                    mmi.Mesh = leafGeometry.GenerateMesh();
                    mmi.SetSurfaceOverrideMaterial( 0, leavesMaterial );
                }
                else
                {
                    leavesMG.Add( leafGeometry ); 
                }
             

              
            }         
        }

        // Merged mode creates exactly two instances, leaves first and then the tree, each with its
        // material on surface 0.
        if( ! useDebugSingleMeshGeneration )
        {
            MeshInstance3D mli = this.CreateChild<MeshInstance3D>( "Leaves Mesh"  );
            mli.Mesh = leavesMG.GenerateMesh();
            mli.SetSurfaceOverrideMaterial( 0, leavesMaterial );


            MeshInstance3D mi = this.CreateChild<MeshInstance3D>( "Tree Mesh"  );
            mi.Mesh = mg.GenerateMesh();
            mi.SetSurfaceOverrideMaterial( 0, branchMaterial );
        }

     

        // The spline structure stays in the scene but is disabled once the meshes exist.
        if( hideStructureWhenMeshWasBuild )
        {
            NodeState.Disable( structure );
        }
        numTriangles = mg.numTriangles;
    }

    
    /// <summary>
    /// Seconds of work allowed per frame before the async loops yield; the default is 12.5 ms.
    /// </summary>
    [Export] public float processTimePerFrame = 1.0f / 80;


    /// <summary>
    /// End radius used for branches that have no children.
    /// </summary>
    [Export] public float smallestRadius = 0.02f;

    /// <summary>
    /// Returns the smallest radius among tb's children, or smallestRadius when it has none;
    /// children with radii 0.3 and 0.2 give 0.2. The local variable shadows the field.
    /// </summary>
    float SmallestChildRadius( TreeBranch tb )
    {                                
        float smallestRadius = this.smallestRadius;
        if( tb.children.Length > 0 )
            {
                smallestRadius = _branches[ tb.children[0] ].radius;                    
            }                 

            for( int k = 1; k < tb.children.Length; k ++)
            {
                int icB = tb.children[k]; 
                TreeBranch cB = _branches[ icB ];
                smallestRadius = Mathf.Min( smallestRadius, cB.radius );   
            }

        return smallestRadius;
    }

    MeshGeometry CreateBranchMesh( TreeBranch tb )
    {
        TubeGeometry tg = new TubeGeometry();
        tg.curve = tb.GetSpline( this ).GetCurveIn( this );
        // Level runs from 0 at the root to maxLevel at the outermost branches, so this stays in
        // 0..1; level 2 of 4 gives 0.5.
        float normalizedLevel = tb.level / (float) maxLevel;
        float radialSegmentsMultiplier = this.radialSegementsMultiplier.Sample( normalizedLevel );
        // branchSettings is one shared object changed for each branch, so every setting the tube
        // reads is rewritten here before CreateMesh; 8 segments with a multiplier of 0.5 give 4.
        branchSettings.radialSegments = Mathf.RoundToInt( radialSegments * radialSegmentsMultiplier );

        tg.settings = branchSettings;
        tg.shapes = shapes;

        branchSettings.radius = 1;
        // numRadi is set to 3 by the follow-up pass in GenerateBranches for parents extended into
        // a child; their curve passes through radius, radius2 and radius3, while other branches
        // use their radius and their smallest child's radius.
        if( tb.numRadi == 3 )
        {
            tb.curve = MathX.CurveFromPoints( tb.radius, tb.radius2, tb.radius3 );
            branchSettings.radiusSizeCurve = tb.curve;

        }
        else
        {
           
            branchSettings.radiusSizeCurve = MathX.Curve( tb.radius, SmallestChildRadius( tb ), 0, 1, 0, 1 );
        }
        return tg.CreateMesh();

    
    }


    /// <summary>
    /// Parent node of all branch splines, created fresh by GenerateBranches after the generator's
    /// children are destroyed.
    /// </summary>
    [Export] public Node3D structure;

    /// <summary>
    /// Spatial index of branch bounds, used only by the cluster check in GenerateBranch and rebuilt
    /// on each structure run.
    /// </summary>
    OcTree<TreeBranch,Null> ocTree;
    

    async Task GenerateBranches()
    {
        // The walker reads parents and children through _branches indices, so it sees whatever the
        // list holds at the time of each call.
        if( walker == null)
        {
            walker = new CustomTreeWalker<TreeBranch>(
                tb => _branches[ tb.parent ],
                ( tb, childIndex ) => _branches[ tb.children[ childIndex ] ],
                tb => tb.children.Count()
            );
        }
        


        if( randomizeSeed )
        {
            seed = GodotRandom.Get().IntegerInclusive( 0, 10000 );
        }


        // Clearing both lists and destroying all children throws away the old structure and meshes
        // before regrowing.
        branches = System.Array.Empty<TreeBranch>();
        _branches.Clear();
        
        this.DestroyChildren();
        // Octree centred on the generator and sized from rootHeight * 3 * maxLevel; rootHeight 2
        // and maxLevel 4 give 24.
        ocTree = new OcTree<TreeBranch, Null>( GlobalPosition, rootHeight * 3  * maxLevel, 10);
        
        structure = this.CreateChild<Node3D>( "Tree Structure" ); 

        random = LCG.WithSeed( seed );

        branches = _branches.ToArray();

        List<TreeBranch> nextParents = new List<TreeBranch>();
        // The root uses parent -1, which GenerateBranch treats as level 0 with rootRadius and
        // rootHeight.
        TreeBranch root = GenerateBranch( -1, 0, 0);
        nextParents.Add( root ); 
        double time = Async.StartTimer();


        // Growth is breadth first: each pass over the current parents produces the next level's
        // parents, so maxLevel passes produce levels 1 to maxLevel.
        maxChecksFull = 0;
        for( int i = 0; i < maxLevel; i ++)
        {
            var parents = nextParents;
            nextParents = new List<TreeBranch>();

            // Normalized level of this pass's parents, which is passed on to their children; with
            // maxLevel 4 it runs 0, 1/3, 2/3, 1.
            float nLevel = i / (float ) ( maxLevel - 1 );
             
            for( int j = 0; j < parents.Count; j ++)
            {

                var info = parents[j];
               
                // Reseeding from the parent's startSeed keeps its child count repeatable
                // regardless of earlier draws.
                random.SetSeed( info.startSeed + 1234 );
                int numKids = Mathf.RoundToInt( levelToChildBranches.Sample( nLevel ) );

                for( int k = 0; k < numKids; k ++)
                {
                    time = await Async.WaitIfExceeded( time, this, processTimePerFrame );
                    var b = GenerateBranch( info.index, nLevel, numKids );
                    nextParents.Add( b );
                }
            }        
        }


        
        // Follow-up pass: for each parent, the child that starts furthest along it is treated as
        // its continuation, and the parent's spline is bent to run through that child.
        for( int i = 0; i < _branches.Count; i ++)
        {
            time = await Async.WaitIfExceeded( time, processTimePerFrame );

            TreeBranch parent = _branches[i];
            if( parent.children.Length == 0 )
            {
                continue;
            }

            

            // The highest branchPosition marks the child attached nearest the parent's end.
            var followUpB = walker.GetDirectChildWithHighestValue( parent, tb => tb.branchPosition );

            if( followUpB == null || followUpB.parent != parent.index )
            {
                continue;
            }

            

            Spline ps = parent.GetSpline( this );

            SplinePoint examplePP = ps.GetLastChild<SplinePoint>();

            if( examplePP == null )
            {
                this.LogInfo( "has no lastPoint:", parent.index );
                continue;
            }

            Spline cs = followUpB.GetSpline( this );

            SplinePoint exampleCP = cs.GetChild<SplinePoint>();

            // pp is the parent's end point and cp the follow-up's end point; pp moves to the
            // follow-up's first point and a new point at cp is appended, so the parent now ends
            // where the child ends.
            SplinePoint pp = ps.GetLastChild<SplinePoint>();
            SplinePoint cp = cs.GetLastChild<SplinePoint>();

            // These values feed the three-point radius curve in CreateBranchMesh; children with
            // radii 0.3 and 0.2, plus a follow-up whose smallest child is 0.1, give radius2 0.2
            // and radius3 0.05.
            parent.radius2 = SmallestChildRadius( parent );
            parent.radius3 = SmallestChildRadius( followUpB ) * 0.5f;
            parent.numRadi = 3;

            pp.GlobalPosition = exampleCP.GlobalPosition;
            pp.SetGlobalQuaternion( exampleCP.GlobalQuaternion() );
            
            SplinePoint newPP = ps.CreateChild<SplinePoint>();
            newPP.GlobalPosition = cp.GlobalPosition;
            newPP.SetGlobalQuaternion( cp.GlobalQuaternion() );

            // The cached curve is cleared after the points move, then orientation and the curve
            // are rebuilt from the new points.
            ps.ClearCurveCache();
            ps.AutoOrientate();

            ps.GetCurve();
        }

        // Subdivision pass: each spline is resampled with extra points and jittered, and the new
        // points replace the old ones.
        if( levelToSubdivisionNoise != null )
        {
            for( int i = 0; i < _branches.Count; i ++)
            {
                time = await Async.WaitIfExceeded( time, processTimePerFrame );
                TreeBranch tb = _branches[i];

                float level = tb.level / (float) maxLevel;

                int numSubdivisions = Mathf.Max( 1, Mathf.CeilToInt( levelToSubdivisionNoise.Sample( level ) ) );
                Spline ss = tb.GetSpline( this );
                // The curve is taken before the points are destroyed, so the new points are
                // sampled from the old shape.
                SplineCurve cc = ss.GetCurve();

                // Three existing points and a sample of 2.3, giving 3 subdivisions, make 6 points
                // at t = 0, 0.2, and so on up to 1.
                float numPointsF = cc.points.Count + numSubdivisions;

                ss.DestroyChildren();
                ss.ClearCurveCache();

                if( useDebugSingleMeshGeneration && i % 5 == 0 )
                {
                    await this.RequestNextFrame();
                }
               
                for( int j = 0; j < numPointsF; j ++)
                {
                    time = await Async.WaitIfExceeded( time, processTimePerFrame );
                    float t = j / ( numPointsF - 1);
                    float antT = 1.0f - t;

                    // stretch is 0 at both ends and 1 at the middle, so the endpoints stay put; at
                    // t 0.5, a sample of 0.3, height 4 and 3 subdivisions, the jitter sphere
                    // radius is 0.4.
                    float stretch = Mathf.Min( t * 2 , antT * 2 );

                    Pose poseOnSpline = cc.PoseAt( t );
                    float noiseRadius = random.Sample( subdivisionNoiseRange );
                    // Noise is divided by numSubdivisions, which is at least 1 even for samples of 0 or below.
                    poseOnSpline.position += random.InSphere( noiseRadius * stretch * tb.height / (float)(numSubdivisions ) );

                    SplinePoint point = ss.CreateChild<SplinePoint>();
                    poseOnSpline.Set( point );

                }
                tb.GetSpline( this ).AutoOrientate();
            }
        }
        // Stores the finished list in the exported array.
        branches = _branches.ToArray();

        if( hideStructureWhenMeshWasBuild )
        {
            NodeState.Disable( structure );
        }
    }
    
    
    /// <summary>
    /// Counts the branches whose cluster loop ran all 30 tries during the last structure run.
    /// </summary>
    [Export] int maxChecksFull;

    CustomTreeWalker<TreeBranch> walker;

    /// <summary>
    /// Creates one branch: it derives level, index and seed, sizes the branch from its parent,
    /// places a two-point spline on the parent's curve, re-places it while it sits too close to
    /// other branches, then records its bounds and adds it to _branches.
    /// </summary>
    TreeBranch GenerateBranch( int parent, float normalizedLevel, int numSiblings )
    {
        
        TreeBranch parentBranch = null;
        int siblingIndex = 0;

        if( parent != -1 )
        {
            parentBranch = _branches[ parent ];
            // The sibling index is the parent's child count before this branch is added, so
            // siblings are numbered 0, 1, 2 in creation order.
            siblingIndex = parentBranch.children.Length;
        }

        TreeBranch tb = new TreeBranch();
        
        tb.parent = parent;
        tb.level = parentBranch == null ? 0 : parentBranch.level + 1;
        tb.index = _branches.Count;
        // Seed 1998, level 2 and sibling 1 give 199,802,001; seeds from the randomize range
        // 0..10000 stay within int.
        tb.startSeed = seed * 100000 + tb.level * 1000 + siblingIndex;

        random.SetSeed( tb.startSeed  );

        

        if( parentBranch == null )
        {
            tb.radius = rootRadius;
            tb.height = rootHeight;
        }
        else
        {         
            // Children scale from their parent, so sizes compound down the levels; scale samples
            // of 0.5 on a 0.4 radius give 0.2, then 0.1.
            tb.radius = parentBranch.radius * random.Sample( radiusScale );
            tb.height = parentBranch.height * random.Sample( heightScale );

            // The index is added to the parent before this branch is in _branches; it is already
            // reserved as the current list count.
            parentBranch.children = Arrays.Add( parentBranch.children, tb.index );
        }


        tb.branchPosition = random.SelectCurveWeights( branchPosition, 100 );

        Spline spline = structure.CreateChild<Spline>( "Branch - " + tb.level + " - " + siblingIndex );
        tb.spline = spline.GetNodePath();

        if( parentBranch == null )
        {
            // Root spline: one point at the generator's origin and one rootHeight above it, offset
            // by noise.
            spline.CreateChild<SplinePoint>();

            SplinePoint sp = spline.CreateChild<SplinePoint>();
            sp.Position = new Vector3( 0, rootHeight, 0) + random.InSphere( noise );
            spline.autoOrientationUp = Vector3.Back;
        }
        else
        {
            var pCurve = parentBranch.GetSpline( this ).GetCurve();
            Pose poseOnBranch = pCurve.PoseAt( tb.branchPosition );

            // Siblings are spread evenly around the parent, so 3 siblings get 0, 120 and 240
            // degrees before variance.
            float twist = 360.0f * ( siblingIndex / (float) numSiblings );

            twist += random.Sample( siblingRotationVariance );

            poseOnBranch.ApplyTwist( twist );

            float rotationX = rotationPerLevel.Sample( normalizedLevel );
            float v = rotationVariation == null ? 0.0f : random.Sample( rotationVariation );


            // Tilts the branch around its local X by rotationPerLevel plus or minus the variation,
            // pivoting at the attachment point.
            poseOnBranch.RotateAround( Math3D.RotateXDegrees( random.Range( rotationX - v, rotationX + v ) ), poseOnBranch.position ); 


            Pose poseOnChild = poseOnBranch.Clone();
            // The child end sits height units along the tilted forward direction, plus noise.
            poseOnChild.position = poseOnBranch.position + poseOnBranch.forward * tb.height + random.InSphere( noise );



            SplinePoint parentPoint = spline.CreateChild<SplinePoint>();
            SplinePoint childPoint = spline.CreateChild<SplinePoint>(); 

            poseOnBranch.Set( parentPoint );
            poseOnChild.Set( childPoint );

            bool avoiding = avoidClusters;
            int maxTries = 30;

            int count = 0;

            // Up to 30 placements are tried; a placement passes when no branch in the octree,
            // except the parent, lies within radius * minClusterDistance of its segment. After 30
            // tries the last placement is kept.
            while( avoiding && count < maxTries )
            {
                count ++;

                Line3 first = new Line3( parentPoint.GlobalPosition, childPoint.GlobalPosition );
                var firstBox = first.GetBox( tb.radius );

                // The query box is the segment's box grown by the branch radius, and the parent is
                // left out because every child touches it.
                var insideBox = ocTree.GetInsideBox( firstBox ).Filter( p => p != parentBranch );

                var aberration = insideBox.Find( otherBranch =>
                    {                        
                        Line3 second = otherBranch.GetLine3();
                        if( first.DistanceToLine( second ) < tb.radius * minClusterDistance )
                        {
                            return true;
                        }
                        return false;
                    }
                );             
                
                if( aberration == null )
                {
                    avoiding = false;
                    continue;
                }
                else
                {
                    // A retry draws a new position and a fully random twist, so re-placed branches
                    // lose the even sibling spacing.
                    tb.branchPosition = random.SelectCurveWeights( branchPosition, 100 );
                    poseOnBranch = pCurve.PoseAt( tb.branchPosition );
                    poseOnBranch.ApplyTwist( random.Range( 0, 360.0f ) );

                    rotationX = rotationPerLevel.Sample( normalizedLevel );
                    v = rotationVariation == null ? 0.0f : random.Sample( rotationVariation );
                    poseOnBranch.RotateAround( Math3D.RotateXDegrees( random.Range( rotationX - v, rotationX + v ) ), poseOnBranch.position );

                    poseOnChild = poseOnBranch.Clone();
                    poseOnChild.position = poseOnBranch.position + poseOnBranch.forward * tb.height + random.InSphere( noise );
                    poseOnBranch.Set( parentPoint );
                    poseOnChild.Set( childPoint );
                }
            }

            if( count == maxTries )
            {
                maxChecksFull ++;
            }

        }

        // Orientation is computed from the final point positions, and the start, end and bounds
        // below are read from that curve.
        spline.AutoOrientate();
        spline.SetEditorPointSize( 1.0f / 30 );

        var sCurve = spline.GetCurve();

        tb.start = sCurve.PositionAt( 0 );
        tb.end = sCurve.PositionAt( 1 );

        var box = spline.GetBounds();

        // Inserting the bounds makes this branch an obstacle for every branch created after it.
        ocTree.BoxInsert( tb, box );
        
        _branches.Add( tb );

        return tb;
    }
}
