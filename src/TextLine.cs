namespace Welnevio
{
	/// <summary>
	/// One line of a text: where its content starts and how long it is, without the line break.
	/// </summary>
	public class TextLine
	{
		public int contentOffset;
		public int contentLength;

		public string GetContent( string source )
		{
			return source.Substring( contentOffset, contentLength );
		}
	}
}
