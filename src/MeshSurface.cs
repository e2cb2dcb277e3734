using Godot;

namespace Welnevio
{
	/// <summary>
	/// One surface of a mesh with the material it is drawn with.
	/// </summary>
	public class MeshSurface
	{
		public Mesh mesh;
		public int index;
		public Material material;
	}
}
