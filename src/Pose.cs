using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Position plus rotation; forward is -Z and up is +Y of the rotation, as for Godot nodes.
	/// </summary>
	public class Pose
	{
		public Vector3 position = Vector3.Zero;
		public Quaternion rotation = Quaternion.Identity;

		public Vector3 forward => rotation * Vector3.Forward;

		/// <summary>
		/// Setting up turns the rotation by the shortest arc from the current up to the new one.
		/// </summary>
		public Vector3 up
		{
			get => rotation * Vector3.Up;
			set => rotation = ( new Quaternion( up.Normalized(), value.Normalized() ) * rotation ).Normalized();
		}

		public static Pose Create( Vector3 position, Quaternion rotation )
		{
			return new Pose(){ position = position, rotation = rotation };
		}

		public Pose Clone()
		{
			return Create( position, rotation );
		}

		/// <summary>
		/// Local point to the space the pose lives in.
		/// </summary>
		public Vector3 Apply( Vector3 p )
		{
			return rotation * p + position;
		}

		public Vector3 ApplyInverse( Vector3 p )
		{
			return rotation.Inverse() * ( p - position );
		}

		/// <summary>
		/// Turns the pose around its own forward axis by twist degrees.
		/// </summary>
		public void ApplyTwist( float twist )
		{
			rotation = ( rotation * new Quaternion( Vector3.Forward, Mathf.DegToRad( twist ) ) ).Normalized();
		}

		/// <summary>
		/// Turns position and rotation around the pivot by a rotation about the pose's own axes, so
		/// an X rotation tilts the forward axis towards the pose's up whatever its twist.
		/// </summary>
		public void RotateAround( Quaternion rotation, Vector3 pivot )
		{
			var turned = ( this.rotation * rotation ).Normalized();
			position = pivot + turned * this.rotation.Inverse() * ( position - pivot );
			this.rotation = turned;
		}

		/// <summary>
		/// Weighted blend; weights are expected to sum to 1. Rotations are averaged in the
		/// hemisphere of the first one.
		/// </summary>
		public static Pose Merge( List<Pose> poses, List<float> weights )
		{
			var position = Vector3.Zero;
			var q = new Quaternion( 0, 0, 0, 0 );
			var reference = poses[ 0 ].rotation;

			for ( int i = 0; i < poses.Count; i++ )
			{
				var w = weights[ i ];
				var r = poses[ i ].rotation;

				position += poses[ i ].position * w;

				if ( r.Dot( reference ) < 0 )
				{
					r = -r;
				}

				q += r * w;
			}

			return Create( position, q.Normalized() );
		}

		/// <summary>
		/// Writes the pose as the node's global position and rotation, keeping its scale.
		/// </summary>
		public void Set( Node3D node )
		{
			var scale = node.GlobalBasis.Scale;
			node.GlobalTransform = new Transform3D( new Basis( rotation ) * Basis.FromScale( scale ), position );
		}

		/// <summary>
		/// Treats this pose as local to node and returns it in global space.
		/// </summary>
		public Pose ToGlobal( Node3D node )
		{
			var global = node.GlobalTransform;
			return Create( global * position, ( global.Basis.GetRotationQuaternion() * rotation ).Normalized() );
		}
	}
}
