namespace Welnevio
{
	/// <summary>
	/// Position and length of a match or group in its source.
	/// </summary>
	public class MatchRange
	{
		public int index;
		public int length;

		public MatchRange( int index, int length )
		{
			this.index = index;
			this.length = length;
		}
	}
}
