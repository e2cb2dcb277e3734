using Godot;

namespace Welnevio
{
	public static class Math2D
	{
		public static Vector2 Clamp01( Vector2 v )
		{
			return new Vector2( Mathf.Clamp( v.X, 0, 1 ), Mathf.Clamp( v.Y, 0, 1 ) );
		}

		public static float Dot( Vector2 a, Vector2 b )
		{
			return a.X * b.X + a.Y * b.Y;
		}

		public static Vector2 Lerp( Vector2 a, Vector2 b, float t )
		{
			return a + ( b - a ) * t;
		}

		/// <summary>
		/// Maps each component linearly from inMin..inMax to outMin..outMax, unclamped.
		/// </summary>
		public static Vector2 Map( Vector2 value, Vector2 inMin, Vector2 inMax, Vector2 outMin, Vector2 outMax )
		{
			return new Vector2
			(
				MathX.Map( value.X, inMin.X, inMax.X, outMin.X, outMax.X ),
				MathX.Map( value.Y, inMin.Y, inMax.Y, outMin.Y, outMax.Y )
			);
		}

		public static Vector2I FloorToInt( Vector2 v )
		{
			return new Vector2I( Mathf.FloorToInt( v.X ), Mathf.FloorToInt( v.Y ) );
		}

		public static Vector2I RoundToInt( Vector2 v )
		{
			return new Vector2I( Mathf.RoundToInt( v.X ), Mathf.RoundToInt( v.Y ) );
		}

		/// <summary>
		/// Each component rounded up to the next multiple of snap.
		/// </summary>
		public static Vector2 SnapCeiled( Vector2 v, Vector2 snap )
		{
			return ( v / snap ).Ceil() * snap;
		}

		/// <summary>
		/// Each component rounded down to the next multiple of snap.
		/// </summary>
		public static Vector2 SnapFloored( Vector2 v, Vector2 snap )
		{
			return ( v / snap ).Floor() * snap;
		}

		/// <summary>
		/// ( x, y ) as ( x, 0, y ) on the XZ plane.
		/// </summary>
		public static Vector3 To3DXZ( Vector2 v )
		{
			return new Vector3( v.X, 0, v.Y );
		}

		/// <summary>
		/// The X and Z components as a Vector2.
		/// </summary>
		public static Vector2 XZ( Vector3 v )
		{
			return new Vector2( v.X, v.Z );
		}
	}
}
