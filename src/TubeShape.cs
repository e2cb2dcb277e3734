using Godot;

namespace Welnevio
{
	/// <summary>
	/// Shape entry of a TubeGeometry (TubeGeometry.shapes).
	/// </summary>
	[Tool, GlobalClass]
	public partial class TubeShape : Resource
	{
	}
}
