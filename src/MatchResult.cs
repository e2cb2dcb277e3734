using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// Result of RegexUtility.Exec: the whole match and one range per group (null for a group that
	/// did not take part).
	/// </summary>
	public class MatchResult
	{
		public bool matched;
		public string source;
		public MatchRange match;
		public List<MatchRange> groups;
	}
}
