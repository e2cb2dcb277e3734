using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
	public static class Math3D
	{
		public enum Axis
		{
			X,
			Y,
			Z
		}

		public static bool IsValid( this Vector3 v )
		{
			return float.IsFinite( v.X ) && float.IsFinite( v.Y ) && float.IsFinite( v.Z );
		}

		public static bool IsZero( Vector3 v )
		{
			return v.X == 0 && v.Y == 0 && v.Z == 0;
		}

		/// <summary>
		/// Unit length copy; a quaternion of length zero gives the identity.
		/// </summary>
		public static Quaternion GetNormalized( this Quaternion q )
		{
			var length = q.Length();

			if ( length == 0 || float.IsNaN( length ) )
			{
				return Quaternion.Identity;
			}

			return q / length;
		}

		public static Vector3 ComputeAverage( IEnumerable<Vector3> points )
		{
			var sum = Vector3.Zero;
			var count = 0;

			foreach ( var p in points )
			{
				sum += p;
				count++;
			}

			return count == 0 ? Vector3.Zero : sum / count;
		}

		public static Vector3 LerpComponents( Vector3 a, Vector3 b, Vector3 t )
		{
			return new Vector3
			(
				Mathf.Lerp( a.X, b.X, t.X ),
				Mathf.Lerp( a.Y, b.Y, t.Y ),
				Mathf.Lerp( a.Z, b.Z, t.Z )
			);
		}

		public static Vector3 LerpUnclamped( Vector3 a, Vector3 b, float t )
		{
			return a + ( b - a ) * t;
		}

		public static Vector3 OnCircleXZ( float radians, float size )
		{
			return new Vector3( Mathf.Cos( radians ), 0, Mathf.Sin( radians ) ) * size;
		}

		public static Vector3 XYasXZ( Vector2 v )
		{
			return new Vector3( v.X, 0, v.Y );
		}

		public static Vector3I RoundToInt( Vector3 v )
		{
			return new Vector3I( Mathf.RoundToInt( v.X ), Mathf.RoundToInt( v.Y ), Mathf.RoundToInt( v.Z ) );
		}

		/// <summary>
		/// Each component rounded up to the next multiple of snap.
		/// </summary>
		public static Vector3 SnapCeiled( Vector3 v, Vector3 snap )
		{
			return ( v / snap ).Ceil() * snap;
		}

		/// <summary>
		/// Each component rounded down to the next multiple of snap.
		/// </summary>
		public static Vector3 SnapFloored( Vector3 v, Vector3 snap )
		{
			return ( v / snap ).Floor() * snap;
		}

		public static Vector3 MinLocalPosition( Node3D a, Node3D b )
		{
			return a.Position.Min( b.Position );
		}

		public static Vector3 MaxLocalPosition( Node3D a, Node3D b )
		{
			return a.Position.Max( b.Position );
		}

		public static Quaternion RotateX( float radians )
		{
			return new Quaternion( Vector3.Right, radians );
		}

		public static Quaternion RotateY( float radians )
		{
			return new Quaternion( Vector3.Up, radians );
		}

		public static Quaternion RotateZ( float radians )
		{
			return new Quaternion( Vector3.Back, radians );
		}

		public static Quaternion RotateXDegrees( float degrees )
		{
			return RotateX( Mathf.DegToRad( degrees ) );
		}

		public static Quaternion RotateYDegrees( float degrees )
		{
			return RotateY( Mathf.DegToRad( degrees ) );
		}

		public static Quaternion RotateZDegrees( float degrees )
		{
			return RotateZ( Mathf.DegToRad( degrees ) );
		}

		public static Quaternion FromEulerDegrees( Vector3 euler )
		{
			return Quaternion.FromEuler( euler * ( Mathf.Pi / 180f ) );
		}

		/// <summary>
		/// The rotation that turns a into b: GetQuaternionDifference( a, b ) * a == b.
		/// </summary>
		public static Quaternion GetQuaternionDifference( Quaternion a, Quaternion b )
		{
			return b * a.Inverse();
		}

		public static Vector4 AsVector4( Quaternion q )
		{
			return new Vector4( q.X, q.Y, q.Z, q.W );
		}

		public static Vector4 QuaternionToVector4( Quaternion q )
		{
			return AsVector4( q );
		}

		/// <summary>
		/// Rotates rotation by the shortest arc that turns its up axis onto up.
		/// </summary>
		public static Quaternion AlignUp( Quaternion rotation, Vector3 up )
		{
			var currentUp = ( rotation * Vector3.Up ).Normalized();
			var align = new Quaternion( currentUp, up.Normalized() );

			return ( align * rotation ).Normalized();
		}

		public static Quaternion LookRotation( Vector3 forward, bool flip )
		{
			return LookRotation( forward, Vector3.Up, flip );
		}

		/// <summary>
		/// A rotation whose forward axis (-Z, Godot's forward) points along forward, with its up
		/// axis towards up. With flip, +Z points along forward. When forward is parallel to up,
		/// another up axis is used. A zero forward gives the identity.
		/// </summary>
		public static Quaternion LookRotation( Vector3 forward, Vector3 up, bool flip )
		{
			if ( forward.IsZeroApprox() )
			{
				return Quaternion.Identity;
			}

			var z = flip ? forward.Normalized() : -forward.Normalized();
			var x = up.Cross( z );

			if ( x.IsZeroApprox() )
			{
				x = ( Math.Abs( z.Z ) < 0.9f ? Vector3.Back : Vector3.Right ).Cross( z );
			}

			x = x.Normalized();
			var y = z.Cross( x );

			return new Basis( x, y, z ).GetRotationQuaternion();
		}

		public static Transform3D TRS( Vector3 translation, Quaternion rotation, Vector3 scale )
		{
			var basis = new Basis( rotation ) * Basis.FromScale( scale );
			return new Transform3D( basis, translation );
		}

		/// <summary>
		/// As TRS with a quaternion stored as ( x, y, z, w ).
		/// </summary>
		public static Transform3D TRS( Vector3 translation, Vector4 rotation, Vector3 scale )
		{
			return TRS( translation, new Quaternion( rotation.X, rotation.Y, rotation.Z, rotation.W ), scale );
		}
	}
}
