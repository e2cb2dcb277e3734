using Godot;
using System.Collections.Generic;

namespace Welnevio;

#if TOOLS
using Godot.Collections;
#endif

[Tool]
[GlobalClass]
public partial class LODHeightMapGeometry:LODParent
{
  [Export]public float size   = 500;
  [Export]public float height = 1000;
  [Export]public int resolution = 128;
  [Export]public float noiseScale   = 0.0025f;
  [Export]public float noiseScaleAmount = 10.0f;
  [Export]public float noiseScale2   = 0.025f;
  [Export]public float noiseScale2Amount = 1.0f;
  [Export]public float noiseScale3  = 0.15f;
  [Export]public float noiseScale3Amount = 0.1f;
  [Export]public int levels = 6;
  [Export]public Material material;

  [ExportToolButton( "Create" )]
  public Callable CreateButton => Callable.From( () => { Create(); } );

  public void Create()
  {
    var heightMapData = HeightMapData.Create( resolution, resolution );

    var px = GlobalPosition.X - size / 2;
    var pz = GlobalPosition.Z - size / 2;

    for( var my = 0; my < resolution; my++ )
    {
      for( var mx = 0; mx < resolution; mx++ )
      {
        var x = ( ( float )mx / ( float )resolution ) * size + px;
        var y = ( ( float )my / ( float )resolution ) * size + pz;

        var h1 = Noise.Perlin( new Vector2( x, y ) * noiseScale ) * noiseScaleAmount;
        var h2 = Noise.Perlin( new Vector2( x, y ) * noiseScale2 ) * noiseScale2Amount;
        var h3 = Noise.Perlin( new Vector2( x, y ) * noiseScale3 ) * noiseScale3Amount;

        heightMapData.Set( mx, my, ( h1 + h2 + h3 ) / ( noiseScaleAmount + noiseScale2Amount + noiseScale3Amount ) );
      }
    }
    
    var level = 1;
    var ( vx, vz ) = ( size / resolution, size / resolution  );

    var vSize = new Vector3( vx * level, height, vz * level );
    var meshInstance3D = Nodes.CreateChild<MeshInstance3D>( this );
    meshInstance3D.Mesh = heightMapData.GenerateMeshGeometry( vSize ).GenerateMesh();
    Materials.Set( meshInstance3D, material );

    var o = size / -2;

    meshInstance3D.Position = new Vector3( o, 0, o );

    var cLevel = 2;
    var lods = new List<Node3D>();

    lods.Add( meshInstance3D );

    while( level < levels )
    {
      heightMapData = heightMapData.CreateLowerResolution( 0.5f );
      level ++;

      vSize = new Vector3( vx * cLevel, height, vz * cLevel );

      meshInstance3D = Nodes.CreateChild<MeshInstance3D>( this );
      meshInstance3D.Mesh = heightMapData.GenerateMeshGeometry( vSize ).GenerateMesh();
      Materials.Set( meshInstance3D, material );
      meshInstance3D.Position = new Vector3( o, 0, o );
      
      cLevel *= 2;

      lods.Add( meshInstance3D );
    }

    this.lods = lods.ToArray();
  }
}
