/*
 * Turns a 2D coordinate in the unit square into a unit direction through octahedral mapping,
 * either over the upper hemisphere or over the whole sphere.
 */
using Godot;

namespace Welnevio;

public class OctahedralMapping
{	
	/// <summary>
	/// Rotates the square by 45 degrees onto the top half of an octahedron; for example, uv (0.5,
	/// 0.5) gives (0, 1, 0) and uv (1, 0) gives (1, 0, 0).
	/// </summary>
	public static Vector3 Hemisphere( Vector2 uv )
	{
		Vector3 result = new Vector3( uv.X - uv.Y, 0.0f, -1.0f + uv.X + uv.Y );
		Vector3 alphaResult = result.Abs();
		result.Y = 1.0f - alphaResult.X - alphaResult.Z;
		return result;
	}

	public static Vector3 Sphere( Vector2 uv )
	{
		// Recenters uv from 0..1 to -1..1, so uv (0.5, 0.5) becomes the top pole (0, 1, 0).
		uv = uv * 2.0f - Vector2.One;
		Vector3 result = new Vector3( uv.X, 0.0f, uv.Y );
		Vector3 alphaResult = result.Abs();
		result.Y = 1.0f - alphaResult.X - alphaResult.Z;

		// Points with a negative height lie in the square's corners and are folded onto the lower
		// half; for example, uv (1, 1) becomes (1, -1, 1), then (0, -1, 0).
		if ( result.Y < 0.0 )
		{
			Vector3 signResult = result.Sign();
			result.X = signResult.X * ( 1.0f - alphaResult.Z);
			result.Z = signResult.Z * ( 1.0f - alphaResult.X);
		}
		return result;
	}

	/// <summary>
	/// The octahedral vector is not unit length, so the result is normalized into a direction.
	/// </summary>
	public static Vector3 Map( Vector2 uv, bool sphere )
	{
		return ( sphere ? Sphere( uv ) : Hemisphere( uv ) ).Normalized();
	}
}
