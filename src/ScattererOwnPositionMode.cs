namespace Welnevio
{
	/// <summary>
	/// Whether a scatterer's own position shifts its noise: IGNORE keeps the noise fixed in the
	/// world, the others let the noise move along with the scatterer.
	/// </summary>
	public enum ScattererOwnPositionMode
	{
		IGNORE,
		LOCAL_POSITION,
		GLOBAL_POSITION
	}
}
