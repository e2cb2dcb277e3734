using Godot;

namespace Welnevio;

/// <summary>
/// Position, rotation (Euler angles in radians) and scale of a Node3D, in local or global space.
/// </summary>
public class TransformData
{
	public Vector3 position = Vector3.Zero;
	public Vector3 rotation = Vector3.Zero;
	public Vector3 scale = Vector3.One;

	public static TransformData From( Node3D node, bool globalPosition, bool globalRotation )
	{
		var data = new TransformData();

		data.position = globalPosition ? node.GlobalPosition : node.Position;
		data.rotation = globalRotation ? node.GlobalRotation : node.Rotation;
		data.scale = node.Scale;

		return data;
	}

	public void Set( Node3D node, bool globalPosition, bool globalRotation )
	{
		// Scale goes first: setting it rebuilds the basis, which would otherwise undo a global
		// rotation set before it.
		node.Scale = scale;

		if ( globalRotation )
		{
			node.GlobalRotation = rotation;
		}
		else
		{
			node.Rotation = rotation;
		}

		if ( globalPosition )
		{
			node.GlobalPosition = position;
		}
		else
		{
			node.Position = position;
		}
	}

	public TransformData Clone()
	{
		return new TransformData(){ position = position, rotation = rotation, scale = scale };
	}

	/// <summary>
	/// Adds the other's position, rotation and scale component by component.
	/// </summary>
	public void Add( TransformData other )
	{
		position += other.position;
		rotation += other.rotation;
		scale += other.scale;
	}
}
