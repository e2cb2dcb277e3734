/*
 * Combines the source meshes into one LOD mesh: each mesh's geometry takes its matching distance
 * as the LOD edge length, the merged result replaces this node's children under a new LODMesh
 * child, and surface 0 gets the first source mesh's active material.
 */
using Godot;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class LODMeshCreator:Node
  {
    [Export] public MeshInstance3D[] meshes;
    [Export] public float[] distances;

    [Export] public Mesh.PrimitiveType primitiveType = Mesh.PrimitiveType.Triangles;
    [Export] public bool generateTangents = true;

    [ExportGroup("Output")]
    [Export] public MeshInstance3D lodMesh;

    [ExportToolButton("Create")]
    public Callable CreateButton => Callable.From( () => { Create(); } );

    public async Task Create()
    {
      var meshGeometries = new List<MeshGeometry>();
      int index = 0;

      foreach( var mesh in meshes )
      {
        var geometry = MeshGeometry.From( mesh.Mesh as ArrayMesh );
        // distances is read by the same index as meshes, so it needs at least as many entries as
        // there are meshes.
        geometry.lodEdgeLength = distances[ index ];
        meshGeometries.Add( geometry );
        index ++;
        await Nodes.RequestNextFrame( this );
      }

      var resultMesh = MeshGeometry.GenerateLODMesh( meshGeometries, primitiveType, null, generateTangents );

      await Nodes.RequestNextFrame( this );

      // Removes existing children, including any earlier LODMesh, before the new child is created.
      Nodes.DestroyChildren( this, false, true );

      await Nodes.RequestNextFrame( this );

      lodMesh = Nodes.CreateChild<MeshInstance3D>( this, "LODMesh");
      lodMesh.Mesh = resultMesh;
      lodMesh.Mesh.SurfaceSetMaterial( 0, MaterialSurfaceContainer.GetActiveFrom( meshes[0], 0 ) ) ; 
    }
  }
}
