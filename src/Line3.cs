using Godot;

namespace Welnevio
{
	/// <summary>
	/// Line segment from start to end; parameter 0 is start, 1 is end.
	/// </summary>
	public class Line3
	{
		public Vector3 start;
		public Vector3 end;

		public Line3()
		{
		}

		public Line3( Vector3 start, Vector3 end )
		{
			this.start = start;
			this.end = end;
		}

		public Vector3 direction => end - start;

		public void Set( Vector3 start, Vector3 end )
		{
			this.start = start;
			this.end = end;
		}

		public Vector3 GetPointAtParameter( float t )
		{
			return start + direction * t;
		}

		public Vector3 PositionAt( float t )
		{
			return GetPointAtParameter( t );
		}

		/// <summary>
		/// Unclamped projection parameter on the infinite line (as Line2); a zero-length segment
		/// gives 0.
		/// </summary>
		public float ClostestParameterToPoint( Vector3 p )
		{
			var d = direction;
			var lengthSquared = d.LengthSquared();

			if ( lengthSquared == 0 )
			{
				return 0;
			}

			return ( p - start ).Dot( d ) / lengthSquared;
		}

		/// <summary>
		/// Closest point on the segment itself.
		/// </summary>
		public Vector3 ClosestPointToPoint( Vector3 p )
		{
			return GetPointAtParameter( Mathf.Clamp( ClostestParameterToPoint( p ), 0, 1 ) );
		}

		public float DistanceToPoint( Vector3 p )
		{
			return ( ClosestPointToPoint( p ) - p ).Length();
		}

		/// <summary>
		/// Shortest distance between the two segments (closest points clamped to both segments).
		/// </summary>
		public float DistanceToLine( Line3 other )
		{
			var d1 = direction;
			var d2 = other.direction;
			var r = start - other.start;

			var a = d1.LengthSquared();
			var e = d2.LengthSquared();
			var f = d2.Dot( r );

			float s;
			float t;

			if ( a == 0 && e == 0 )
			{
				return r.Length();
			}

			if ( a == 0 )
			{
				s = 0;
				t = Mathf.Clamp( f / e, 0, 1 );
			}
			else
			{
				var c = d1.Dot( r );

				if ( e == 0 )
				{
					t = 0;
					s = Mathf.Clamp( -c / a, 0, 1 );
				}
				else
				{
					var b = d1.Dot( d2 );
					var denominator = a * e - b * b;

					// Parallel segments have no single closest pair; start from s = 0.
					s = denominator != 0 ? Mathf.Clamp( ( b * f - c * e ) / denominator, 0, 1 ) : 0;

					t = ( b * s + f ) / e;

					if ( t < 0 )
					{
						t = 0;
						s = Mathf.Clamp( -c / a, 0, 1 );
					}
					else if ( t > 1 )
					{
						t = 1;
						s = Mathf.Clamp( ( b - c ) / a, 0, 1 );
					}
				}
			}

			var closest1 = start + d1 * s;
			var closest2 = other.start + d2 * t;

			return ( closest1 - closest2 ).Length();
		}

		/// <summary>
		/// Bounding box of the segment, grown by margin on every side.
		/// </summary>
		public Box3 GetBox( float margin )
		{
			var m = Vector3.One * margin;
			return Box3.Create( start.Min( end ) - m, start.Max( end ) + m );
		}
	}
}
