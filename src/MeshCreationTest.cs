using Godot;

namespace Welnevio;

#pragma warning disable

#if TOOLS
using Godot.Collections;
#endif

[Tool]
[GlobalClass]
public partial class MeshCreationTest:Node3D
{
  [Export]public MeshInstance3D meshInstance3D;
  [Export]public bool  createQuad = false;
  [Export]public float size = 1.0f;

  [Export]public bool  createSpline    = false;
  [Export]public Spline spline          = null;
  [Export]public int    splineResolution = 50;

  [Export]public bool  createBoolOp    = false;
  [Export]public bool  createBoolOpAlways    = false;

  [Export]public Spline splineA          = null;
  [Export]public int    splineAResolution = 50;

  [Export]public Spline splineB          = null;
  [Export]public int    splineBResolution = 50;

  [Export]public Geometry2D.PolyBooleanOperation booleanOperation = Geometry2D.PolyBooleanOperation.Union;

  [Export]public bool createNavMesh = false;
  [Export]public Node3D[] countries = new Node3D[0];
  [Export]public float    navMeshRadius = 100;

  public override void _Process( double delta )
  {
    CreateQuad();
    CreateSpline();
    CreateBoolOp();
    CreateNavMesh();
  }

  private void CreateQuad()
  {
    if( !createQuad )
    {
      return;
    }

    createQuad = false;

    RJLog.Log( "CREATING QUAD" );

    var mesh = new MeshGeometry();
    mesh.Initialize();
    mesh.AddQuad( new Vector3( 0, 0, 0 ), size );
    meshInstance3D.Mesh = mesh.GenerateMesh();
  }

  private void CreateSpline()
  {
    if( !createSpline )
    {
      return;
    }

    createSpline = false;

    RJLog.Log( "CREATING SPLINE" );

    var path = spline.GetCurve().SampleXZPath( splineResolution );
    var mesh = path.CreateMeshGeometry();
    meshInstance3D.Mesh = mesh.GenerateMesh();
  }

  private void CreateBoolOp()
  {
    if( !( createBoolOp || createBoolOpAlways) )
    {
      return;
    }

    createBoolOp = false;

    var pathA = splineA.GetCurve().SampleXZPath( splineAResolution );
    var pathB = splineB.GetCurve().SampleXZPath( splineBResolution );

    pathA.SetWindingDirection( true );
    pathB.SetWindingDirection( true );

    var fillPath = Path2.Boolean( pathA, pathB, booleanOperation );
    var mesh = fillPath.CreateFillMeshGeometry();
    meshInstance3D.Mesh = mesh.GenerateMesh();
  }

  void CreateNavMesh()
  {
    if( !createNavMesh )
    {
      return;
    }

    createNavMesh = false;

    var container = new Shape2();
    container.paths.Add( Path2.Circle( Vector2.Zero, navMeshRadius, 36 ) );
    var nav = new Shape2();

    foreach( var country in countries )
    {
      var path3D = Nodes.GetAnyChild<Path3D>( country );

      if( path3D != null )
      {
        var path2 = Path2.ToLinearXZPath( path3D );
        nav.paths.Add( path2 );
        RJLog.Log( "Getting path:", country.Name, path2.points.Count );
      }
    }

    var navMesh = Shape2.Boolean( container, nav, Geometry2D.PolyBooleanOperation.Difference );

    var mesh = navMesh.CreateFillMeshGeometry();
    meshInstance3D.Mesh = mesh.GenerateMesh();
  }
}
