using Godot;

namespace Welnevio
{
	/// <summary>
	/// Axis-aligned 3D box given by its minimum and maximum corner; edges count as inside.
	/// </summary>
	public class Box3
	{
		public Vector3 min;
		public Vector3 max;

		public static Box3 Create( Vector3 min, Vector3 max )
		{
			return new Box3(){ min = min, max = max };
		}

		/// <summary>
		/// Cube of the given edge length centred on the origin.
		/// </summary>
		public static Aabb WithSize( float size )
		{
			return new Aabb( -Vector3.One * size * 0.5f, Vector3.One * size );
		}

		public bool ContainsPoint( Vector3 p )
		{
			return min.X <= p.X && p.X <= max.X && 
			       min.Y <= p.Y && p.Y <= max.Y && 
			       min.Z <= p.Z && p.Z <= max.Z;
		}

		public Box2 AsXZBox2()
		{
			return new Box2( new Vector2( min.X, min.Z ), new Vector2( max.X, max.Z ) );
		}
	}
}
