using Godot;

namespace Welnevio
{
	/// <summary>
	/// Cross-section of a TubeGeometry: segments around, radius and its scale along the tube.
	/// </summary>
	[Tool, GlobalClass]
	public partial class TubeGeometrySettings : Resource
	{
		[Export]
		public int radialSegments = 8;

		[Export]
		public float radius = 1;

		/// <summary>
		/// Radius factor over the tube's length (0 at the start, 1 at the end); none keeps the
		/// radius.
		/// </summary>
		[Export]
		public Curve radiusSizeCurve;
	}
}
