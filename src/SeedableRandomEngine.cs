namespace Welnevio
{
	/// <summary>
	/// A random engine that repeats its sequence for the same seed.
	/// </summary>
	public abstract class SeedableRandomEngine : RandomEngine
	{
		public abstract void SetSeed( int seed );
	}
}
