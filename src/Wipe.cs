namespace Welnevio;

public static class Wipe
{
	/// <summary>
	/// IN covers the screen (wipe state 0 to 1), OUT uncovers it again (1 to 0).
	/// </summary>
	public enum Direction
	{
		IN,
		OUT
	}
}
