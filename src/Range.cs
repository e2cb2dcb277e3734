using Godot;

namespace Welnevio
{
	/// <summary>
	/// Closed interval of floats, e.g. the parameter span of a curve.
	/// </summary>
	public struct Range
	{
		public float min;
		public float max;

		public Range( float min, float max )
		{
			this.min = min;
			this.max = max;
		}

		public static Range Of_01 => new Range( 0, 1 );

		public float length => max - min;

		public static bool Contains( float min, float max, float value )
		{
			return min <= value && value <= max;
		}
	}
}
