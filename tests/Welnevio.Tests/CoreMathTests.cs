using System;
using System.Collections.Generic;
using Godot;
using Xunit;

namespace Welnevio.Tests;

public class CoreMathTests
{
	// Arrays helpers, including the extension forms UIImage and FoliageQualitySettings call.
	[Fact]
	public void ArraysAddFindRemoveAndClosest()
	{
		var flags = new[] { "a", "b" };

		flags = flags.AddEntry( "c" );
		Assert.Equal( new[] { "a", "b", "c" }, flags );
		Assert.Equal( 2, flags.FindIndex( f => f == "c" ) );
		Assert.Equal( -1, Arrays.FindIndex<string>( null, f => true ) );
		Assert.Equal( new[] { "a", "c" }, flags.Remove( "b" ) );
		Assert.Same( flags, flags.RemoveIndex( 7 ) );
		Assert.True( Arrays.ContainsAll( flags, new[] { "c", "a" } ) );
		Assert.True( Arrays.AreArraysAndEntriesEqual( new[] { 1, 2 }, new[] { 1, 2 } ) );
		Assert.False( Arrays.AreArraysAndEntriesEqual( new[] { 1, 2 }, new List<int> { 1, 2 } ) );

		var levels = new[] { 100f, 25f, 50f };
		var close = levels.ClosestIndex( 80, l => l );
		Assert.Equal( 0, close );
		Assert.Equal( 2, levels.SecondClosestIndex( close, 80, l => l ) );
	}

	// BooleanLogic.Binary over the whole truth table.
	[Theory]
	[InlineData( BooleanLogicBinaryOperator.AND, "FFFT" )]
	[InlineData( BooleanLogicBinaryOperator.OR, "FTTT" )]
	[InlineData( BooleanLogicBinaryOperator.XOR, "FTTF" )]
	[InlineData( BooleanLogicBinaryOperator.NOR, "TFFF" )]
	[InlineData( BooleanLogicBinaryOperator.NAND, "TTTF" )]
	[InlineData( BooleanLogicBinaryOperator.XNOR, "TFFT" )]
	public void BooleanLogicBinaryTruthTable( BooleanLogicBinaryOperator op, string table )
	{
		var result = "";

		foreach ( var (l, r) in new[] { (false, false), (false, true), (true, false), (true, true) } )
		{
			result += BooleanLogic.Binary( op, l, r ) ? "T" : "F";
		}

		Assert.Equal( table, result );
	}

	// RegexUtility parses hsl() colours through HSLColor.
	[Fact]
	public void RegexUtilityParsesHslColors()
	{
		var green = RegexUtility.ParseColor( "hsl(120, 100%, 25%)", Colors.Black );
		Assert.Equal( 0f, green.R, 4 );
		Assert.Equal( 0.5f, green.G, 4 );
		Assert.Equal( 0f, green.B, 4 );
	}
}
