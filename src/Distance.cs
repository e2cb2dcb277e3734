/*
 * Computes distances between points, spheres, line segments and capsules through one overloaded
 * Of. Each reversed-argument overload forwards to the canonical order. Shapes with a radius are
 * handled by measuring from their centre or centre line and subtracting the radius.
 */
using Godot;

namespace Welnevio
{
	public class Distance
	{
		public static float  Of( Vector3 a, Vector3 b )
		{
			return ( b - a ).Length();
		}
		
		public static float  Of( Vector3 a, Sphere b )
		{
			return b.DistanceToPoint( a );
		}		
		
		public static float  Of( Sphere a, Vector3 b)
		{
			return Of( b, a);
		}	
		
		public static float  Of( Vector3 a, Line3 b )
		{
			return b.DistanceToPoint( a );
		}			
		
		public static float  Of( Line3 b, Vector3 a )
		{
			return Of( a,b );
		}
		
		public static float  Of( Vector3 a, Capsule3 b )
		{
			return b.DistanceToPoint( a );
		}			
		
		public static float  Of( Capsule3 a, Vector3 b )
		{
			return Of( b,  a );
		}			
		
		public static float  Of( Sphere a, Sphere b )
		{
			return a.DistanceToSphere( b );
		}		
		
		/// <summary>
		/// Distance from the sphere centre to the line, minus the radius and floored at 0, so
		/// overlap reports 0: a centre 5 away with radius 2 gives 3.
		/// </summary>
		public static float  Of( Sphere a, Line3 b )
		{
			return Mathf.Max( Of( a.center, b ) - a.radius, 0 );
		}		
		
		public static float  Of( Line3 a, Sphere b )
		{
			return Of( b, a);
		}
		
		public static float  Of( Sphere a, Capsule3 b )
		{
			return Mathf.Max( Of( a.center, b ) - a.radius, 0 );
		}		
		
		public static float  Of( Capsule3 a, Sphere b )
		{
			return Of( b, a);
		}
		
		public static float  Of( Line3 a, Line3 b )
		{
			return a.DistanceToLine( b );
		}		
		
		public static float  Of( Line3 a, Capsule3 b )
		{
			var dist = Of( a, b.centerLine );
			return Mathf.Max( 0, dist - b.radius);
		}
		
		public static float  Of( Capsule3 a, Line3 b )
		{
			return Of( b, a );
		}	
		
		/// <summary>
		/// Both radii are subtracted from the centre-line distance; radii 1 and 2 at a line
		/// distance of 2.5 overlap, giving 0.
		/// </summary>
		public static float  Of( Capsule3 a, Capsule3 b )
		{
			var dist = Of( a.centerLine, b.centerLine );
			return Mathf.Max( 0, dist - (a.radius + b.radius ) );
		}
	}
}
