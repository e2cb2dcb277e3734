namespace Welnevio
{
	/// <summary>
	/// Which side of a discarder's shape loses its points.
	/// </summary>
	public enum DiscardMode
	{
		DiscardInside,
		DiscardOutside
	}
}
