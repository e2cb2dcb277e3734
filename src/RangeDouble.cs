namespace Welnevio
{
	/// <summary>
	/// A range from min to max.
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
		/// True when other, min and max included, shares a value with this range, min included and
		/// max excluded: a playhead range that ends on a span edge leaves that edge to the next frame,
		/// as events do, so no edge is met twice.
		/// </summary>
		public bool Overlaps( RangeDouble other )
		{
			return other.max >= min && other.min < max;
		}

		/// <summary>
		/// min included, max excluded.
		/// </summary>
		public bool Contains( double value )
		{
			return ContainsExclusiveMax( min, max, value );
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
