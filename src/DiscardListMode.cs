namespace Welnevio
{
	/// <summary>
	/// How a DiscarderList counts a position as inside from its enabled child discarders.
	/// </summary>
	public enum DiscardListMode
	{
		At_Least_Inside_One,
		Only_Inside_One,
		Must_Be_Inside_All
	}
}
