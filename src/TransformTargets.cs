using Godot;

namespace Welnevio;

/// <summary>
/// The transform members a TransformCurve can animate, by index: local position, local rotation
/// in degrees, and local scale.
/// </summary>
public static class TransformTargets
{
	public const int Position = 0;
	public const int Rotation = 1;
	public const int Scale = 2;

	/// <summary>
	/// Inspector hint for an int exported as a transform target.
	/// </summary>
	public const string EnumHint = "Position,Rotation,Scale";

	public static Vector3 Get( Node3D node, int transformTarget )
	{
		switch ( transformTarget )
		{
			case Position: return node.Position;
			case Rotation: return node.RotationDegrees;
			case Scale: return node.Scale;
		}

		return Vector3.Zero;
	}

	public static void Set( Node3D node, int transformTarget, Vector3 value )
	{
		switch ( transformTarget )
		{
			case Position: node.Position = value; return;
			case Rotation: node.RotationDegrees = value; return;
			case Scale: node.Scale = value; return;
		}
	}

	/// <summary>
	/// The Godot property name of the member, used as the AnimationManager member key.
	/// </summary>
	public static string GetMemberName( int transformTarget )
	{
		switch ( transformTarget )
		{
			case Position: return "position";
			case Rotation: return "rotation";
			case Scale: return "scale";
		}

		return null;
	}
}
