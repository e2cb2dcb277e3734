namespace Welnevio
{
	/// <summary>
	/// A closed range from min to max.
	/// </summary>
	public struct RangeDouble
	{
		public double min;
		public double max;

		public RangeDouble( double min, double max )
		{
			this.min = min;
			this.max = max;
		}

		/// <summary>
		/// True when the ranges share at least one value; touching ends count.
		/// </summary>
		public bool Overlaps( RangeDouble other )
		{
			return other.max >= min && other.min <= max;
		}

		/// <summary>
		/// min and max included.
		/// </summary>
		public bool Contains( double value )
		{
			return min <= value && value <= max;
		}

		/// <summary>
		/// min included, max excluded.
		/// </summary>
		public static bool ContainsExclusiveMax( double min, double max, double value )
		{
			return min <= value && value < max;
		}
	}
}
