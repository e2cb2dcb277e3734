using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// A way to split a plane of the given X and Z size into mesh geometries.
	/// </summary>
	[Tool]
	[GlobalClass]
	public abstract partial class PlaneMeshType:Resource
	{
		public abstract List<MeshGeometry> GetMeshGeometries( float sizeX, float sizeZ );
	}
}
