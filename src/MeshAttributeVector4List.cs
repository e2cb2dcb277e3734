using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Per-vertex Vector4 values written to one of the mesh's custom channels (0 to 3).
	/// </summary>
	public class MeshAttributeVector4List
	{
		public int customChannel;
		public List<Vector4> values = new List<Vector4>();

		public MeshAttributeVector4List( int customChannel )
		{
			this.customChannel = customChannel;
		}
	}
}
