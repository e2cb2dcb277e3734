/*
 * Builds a tree mesh from billboard leaf quads. _Process triggers Generate, which reseeds the
 * random engine and calls CreateRow once per row. Each row adds a ring of quads to a shared
 * MeshGeometry, which then becomes the leaves child's mesh with the leaves material applied.
 */
using System;
using Godot;
using Welnevio;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Scatterer.svg")]
public partial class BillboardTree:Node3D
{
    float _startHeight = 2.0f;
    [Export] public float startHeight
    {
        set
        {
            _startHeight = value;
        }
        get
        {
            return _startHeight;
        }
    }

    float _endHeight = 7.0f;
    [Export] public float endHeight
    {
        set
        {
            _endHeight = value;
        }
        get
        {
            return _endHeight;
        }
    }


    [Export] public Curve radiusShape;
    [Export] public MeshInstance3D leavesMesh;
    [Export] public Material leavesMaterial;

    [Export] public int numRows = 5;
    [Export] public Curve rowDensity = MathX.Curve( 0.2f, 0.8f, 0.0f, 1.0f, 0f, 1f );
    [Export] public Curve leavesSize = MathX.Curve( 0.2f, 0.8f, 0.0f, 1.0f, 0f, 1f );
    [Export] public Curve leavesRotation = MathX.Curve( 0f, 360f, 0.0f, 1.0f, 0f, 1f );

    [Export] public int seed = 2000;


    MeshGeometry mg;
    RandomEngine random;

    [Export]
    public bool update = false;

    [Export]
    public bool updateAlways = false;

    /// <summary>
    /// Regenerates when update is set, clearing it so it acts as a one-shot trigger, or on every
    /// frame while updateAlways is on.
    /// </summary>
    public override void _Process(double d)
    {
        if (!updateAlways && !update)
        {
            return;
        }  
        update = false;

        Generate();
    }

    void Generate()
    {
        if (leavesMesh == null)
        {
            leavesMesh = Nodes.CreateChild<MeshInstance3D>( this, "Leaves");
        }

        mg = new MeshGeometry(   true, true, false, false );


         // Reseeding on each generation makes the same seed reproduce the same tree; reordering
         // the random calls in CreateRow changes the result.
         random = LCG.WithSeed( seed );

        for (var r = 0; r < numRows; r++)
        {
            CreateRow( r );
        }
        
        leavesMesh.Mesh = mg.GenerateMesh();
        Materials.Set( leavesMesh, leavesMaterial );      
    }


    void CreateRow( int rowIndex )
    {
        // relative runs from 0 to 1 across the rows, so row 2 of 5 gives 0.5; it drives both the
        // radius curve and the row height.
        var relative = rowIndex / (numRows-1f );
        var r = radiusShape.Sample( relative );
        
        var density = random.Sample( rowDensity );
        // Leaf count grows with radius: r 1 and density 0.3 give ceil(3.33) = 4 leaves, spaced 90
        // degrees apart from startAngle.
        var leaves = Mathf.Ceil( r / density );

        var startAngle = random.Range(0, 360f);

        for (var l = 0; l < leaves; l++)
        {
            var leaf = MeshGeometry.BillboardQuad( random.Sample( leavesSize ) );

            var angle = l * 360f / leaves + startAngle;

            var position =  Math3D.OnCircleXZ( angle.Deg2Rad(), 1f )*r;
            
            position.Y = Mathf.Lerp( startHeight, endHeight, relative );

            var radians = random.Sample( leavesRotation );

            leaf.ApplyTransform( position, Math3D.RotateZ( radians.Deg2Rad() )  );

            // Normals point away from the axis point midway between startHeight and endHeight.
            var lookAt = position - new Vector3( 0, (startHeight + endHeight) / 2, 0 );
            lookAt = lookAt.Normalized();

            this.LogInfo( "index:", rowIndex, "leaves:", leaves, l, lookAt );

            leaf.NormalsLookAt( lookAt);
            
            mg.Add( leaf );

            // A second copy with flipped normal direction is added at the same place, so each leaf
            // has a back face.
            var other = leaf.Clone();
            other.FlipNormalDirection();
            other.NormalsLookAt( lookAt );
            mg.Add( other );
        }
    }
}
