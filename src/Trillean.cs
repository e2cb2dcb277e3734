namespace Welnevio
{
	/// <summary>
	/// A three-valued setting: true, false, or any (no requirement).
	/// </summary>
	public enum Trillean
	{
		False,
		True,
		Any
	}
}
