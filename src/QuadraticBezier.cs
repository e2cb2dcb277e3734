using Godot;

namespace Welnevio
{
	public static class QuadraticBezier
	{
		/// <summary>
		/// The point at t (0..1) of the quadratic Bézier curve from p0 to p2 with control p1.
		/// </summary>
		public static Vector2 Compute( float t, Vector2 p0, Vector2 p1, Vector2 p2 )
		{
			var u = 1 - t;
			return u * u * p0 + 2 * u * t * p1 + t * t * p2;
		}
	}
}
