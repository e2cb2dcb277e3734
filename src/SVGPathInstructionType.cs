/*
 * The kinds of drawing steps an SVG path is made of.
 */
namespace Welnevio
{
	public enum SVGPathInstructionType
	{
		MoveTo,
		LineTo,
		QuadraticBezierTo,
		CubicBezierTo,
		ArcTo,
		Close
	}
}
