using Godot;

namespace Welnevio
{
	/// <summary>
	/// Control point of a SplineCurve: position, orientation (forward -Z along the curve) and a
	/// twist in degrees around the curve, kept apart from the rotation.
	/// </summary>
	public class SplineCurvePoint
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.Identity;
		public float twist = 0;

		/// <summary>
		/// Turns position and rotation around the pivot by the rotation.
		/// </summary>
		public void RotateAround( Quaternion rotation, Vector3 pivot )
		{
			position = pivot + rotation * ( position - pivot );
			this.rotation = ( rotation * this.rotation ).Normalized();
		}
	}
}
