namespace Welnevio
{
	/// <summary>
	/// How many divisions a clip map cell may have: any rounded-up integer, or the next power of
	/// two (1, 2, 4, 8, ...), which lets neighbouring cells share every coarser edge vertex.
	/// </summary>
	public enum ClipMapCellConstraints
	{
		Power_Of_Two_Divisions,
		Rounded_Integer_Divisions
	}
}
