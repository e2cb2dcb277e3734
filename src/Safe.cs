using System;

namespace Welnevio
{
	public static class Safe
	{
		/// <summary>
		/// The most times While runs its action before it gives up.
		/// </summary>
		const int maxIterations = 1000 * 1000;

		/// <summary>
		/// A while loop that stops after maxIterations runs, so a condition that never turns false
		/// cannot hang the program.
		/// </summary>
		public static void While( Func<bool> condition, System.Action action )
		{
			var iterations = 0;

			while ( iterations < maxIterations && condition() )
			{
				action();
				iterations++;
			}
		}
	}
}
