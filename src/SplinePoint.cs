using Godot;

namespace Welnevio
{
	/// <summary>
	/// Control point of the Spline it is a direct child of; its global position and rotation are
	/// the curve point's.
	/// </summary>
	[Tool, GlobalClass]
	public partial class SplinePoint : Node3D
	{
	}
}
