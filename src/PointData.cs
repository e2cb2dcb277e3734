using Godot;

namespace Welnevio
{
	/// <summary>
	/// Transform, visibility and seed of one generated point. With useGlobalPosition the
	/// transform is in world space, otherwise it is local to the parent.
	/// </summary>
	public class PointData
	{
		public Vector3 position = Vector3.Zero;
		public Quaternion rotation = Quaternion.Identity;
		public Vector3 scale = Vector3.One;

		public bool visible = true;
		public int seed;

		public bool useGlobalPosition = true;
		public Node3D parent;

		public Vector3 globalPosition
		{
			get
			{
				if ( useGlobalPosition || parent == null )
				{
					return position;
				}

				return parent.ToGlobal( position );
			}
		}

		/// <summary>
		/// The point's transform in the space it is given in (world or parent).
		/// </summary>
		Transform3D transform
		{
			get
			{
				return new Transform3D( new Basis( rotation ) * Basis.FromScale( scale ), position );
			}
		}

		public Transform3D globalTransform
		{
			get
			{
				if ( useGlobalPosition || parent == null )
				{
					return transform;
				}

				return parent.GlobalTransform * transform;
			}
		}

		public void ApplyTransform( Node3D node )
		{
			if ( useGlobalPosition )
			{
				node.GlobalTransform = transform;
			}
			else
			{
				node.Transform = transform;
			}
		}
	}
}
