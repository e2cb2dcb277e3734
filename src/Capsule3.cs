using Godot;

namespace Welnevio
{
	/// <summary>
	/// Solid capsule around a centre segment; distances are measured to its surface and are 0
	/// inside.
	/// </summary>
	public class Capsule3
	{
		public Line3 centerLine;
		public float radius;

		public float DistanceToPoint( Vector3 p )
		{
			return Mathf.Max( 0, centerLine.DistanceToPoint( p ) - radius );
		}
	}
}
