/*
 * Two-input boolean operators: AND, OR, XOR and their negations.
 */
namespace Welnevio
{
	public enum BooleanLogicBinaryOperator
	{
		AND,
		OR,
		XOR,
		NOR,
		NAND,
		XNOR
	}
}
