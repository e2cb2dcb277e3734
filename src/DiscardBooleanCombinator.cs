namespace Welnevio
{
	/// <summary>
	/// Overwrite replaces a point's earlier visibility; Combine merges it with the discarder's
	/// result through the discarder's boolean operator.
	/// </summary>
	public enum DiscardBooleanCombinator
	{
		Overwrite,
		Combine
	}
}
