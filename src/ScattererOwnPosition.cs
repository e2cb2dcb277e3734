using Godot;

namespace Welnevio
{
	public static class ScattererOwnPosition
	{
		/// <summary>
		/// The offset a scatterer adds to its noise sampling positions for the given mode.
		/// </summary>
		public static Vector3 ComputeOffset( ScattererOwnPositionMode mode, Node3D scatterer )
		{
			if ( ScattererOwnPositionMode.LOCAL_POSITION == mode )
			{
				return scatterer.Position;
			}

			if ( ScattererOwnPositionMode.GLOBAL_POSITION == mode )
			{
				return scatterer.GlobalPosition;
			}

			return Vector3.Zero;
		}
	}
}
