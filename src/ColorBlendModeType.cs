/*
 * Modes that ColorBlendMode.Blend can combine colours in; Multiply is the only one.
 */
namespace Welnevio
{
	public enum ColorBlendModeType
	{
		Multiply
	}
}
