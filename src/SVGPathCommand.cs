using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// One command of a path's d attribute: its letter and its numbers.
	/// </summary>
	public class SVGPathCommand
	{
		public string type;
		public int pathIndex;
		public List<float> paramaters = new List<float>();
	}
}
