using Godot;

namespace Welnevio
{
	/// <summary>
	/// Solid sphere; distances are measured to its surface and are 0 inside.
	/// </summary>
	public class Sphere
	{
		public Vector3 center;
		public float radius;

		public float DistanceToPoint( Vector3 p )
		{
			return Mathf.Max( 0, ( p - center ).Length() - radius );
		}

		public float DistanceToSphere( Sphere s )
		{
			return Mathf.Max( 0, ( s.center - center ).Length() - radius - s.radius );
		}
	}
}
