using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	public static class MeshExtractor
	{
		/// <summary>
		/// Adds every surface of every MeshInstance3D in the hierarchy below and including node,
		/// with its active material (override first) and the instance's global transform.
		/// </summary>
		public static void ExtractSurfacesInHierarchy( Node node, List<Transformable<MeshSurface>> output )
		{
			if ( node is MeshInstance3D meshInstance && meshInstance.Mesh != null )
			{
				var mesh = meshInstance.Mesh;

				for ( int i = 0; i < mesh.GetSurfaceCount(); i++ )
				{
					var surface = new MeshSurface(){ mesh = mesh, index = i, material = meshInstance.GetActiveMaterial( i ) };
					output.Add( new Transformable<MeshSurface>(){ item = surface, transform = meshInstance.GlobalTransform } );
				}
			}

			foreach ( var child in node.GetChildren() )
			{
				ExtractSurfacesInHierarchy( child, output );
			}
		}
	}
}
