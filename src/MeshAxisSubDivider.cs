using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Gives the cut positions (fractions 0..1) along one axis of a quad: U from its left (-X), V
	/// from its bottom (-Y). The quad is the unit square in the XY plane centred on the origin,
	/// placed by quadTransform.
	/// </summary>
	[Tool, GlobalClass]
	public abstract partial class MeshAxisSubDivider : Resource
	{
		public enum Axis
		{
			U,
			V
		}

		public abstract List<float> GetSubDivisions( Transform3D quadTransform, Axis axis );

		static List<Vector3> GetWorldCorners( Transform3D quadTransform )
		{
			var corners = new List<Vector3>();

			for ( int x = -1; x <= 1; x += 2 )
			{
				for ( int y = -1; y <= 1; y += 2 )
				{
					corners.Add( quadTransform * new Vector3( x * 0.5f, y * 0.5f, 0 ) );
				}
			}

			return corners;
		}

		public Vector3 GetWorldMin( Transform3D quadTransform )
		{
			var corners = GetWorldCorners( quadTransform );
			var min = corners[ 0 ];
			corners.ForEach( c => min = min.Min( c ) );
			return min;
		}

		public Vector3 GetWorldMax( Transform3D quadTransform )
		{
			var corners = GetWorldCorners( quadTransform );
			var max = corners[ 0 ];
			corners.ForEach( c => max = max.Max( c ) );
			return max;
		}

		/// <summary>
		/// Cuts along U; no subdivider gives no cuts.
		/// </summary>
		public static List<float> GetSubDivisionsU( MeshAxisSubDivider d, Transform3D quadTransform )
		{
			return d == null ? new List<float>() : d.GetSubDivisions( quadTransform, Axis.U );
		}

		public static List<float> GetSubDivisionsV( MeshAxisSubDivider d, Transform3D quadTransform )
		{
			return d == null ? new List<float>() : d.GetSubDivisions( quadTransform, Axis.V );
		}
	}
}
