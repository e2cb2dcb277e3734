/*
 * Checks the text utilities on small inputs with exact results. SVG path strings are parsed into
 * commands and replayed by an extractor, which reports absolute steps through its onInstruction
 * event. Arc end points are converted to center form, and the regex, string, lexer and
 * line-mapping helpers are run as well.
 */
using System.Collections.Generic;
using Godot;
using Xunit;

namespace Welnevio.Tests;

public class TextTests
{
	[Fact]
	public void SvgPathBecomesAbsoluteSteps()
	{
		// Relative commands add to the current point, so l 0 10 from (10, 0) ends at (10, 10). c
		// gives control (11, 11) and end (13, 10). s reflects the previous second control (12, 11)
		// about (13, 10) to get (14, 9). Close returns to (0, 0) and keeps the last control point.
		var commands = SVGPathParser.Parse( "M 0 0 L 10,0 l 0 10 c 1 1 2 1 3 0 s 2 -1 3 0 Z" );
		var steps = new List<string>();

		var extractor = new SVGPathExtractor();
		extractor.onInstruction.AddAction( i => steps.Add( i.type + " " + i.controlPoint1 + " " + i.endPoint ) );
		extractor.Process( commands );

		Assert.Equal( 2, commands[ 0 ].paramaters.Count );
		Assert.Equal( new List<string>
		{
			"MoveTo (0, 0) (0, 0)",
			"LineTo (0, 0) (10, 0)",
			"LineTo (0, 0) (10, 10)",
			"CubicBezierTo (11, 11) (13, 10)",
			"CubicBezierTo (14, 9) (16, 10)",
			"Close (14, 9) (0, 0)",
		}, steps );
	}

	[Fact]
	public void SvgPathParserRejectsUnknownCommands()
	{
		// An unknown command letter gives null, while empty input gives an empty list.
		Assert.Null( SVGPathParser.Parse( "X 1" ) );
		Assert.Empty( SVGPathParser.Parse( "" ) );
	}

	[Fact]
	public void SvgInstructionSamplesLinePoints()
	{
		var points = new List<Vector2>();
		var extractor = new SVGPathExtractor();
		extractor.onInstruction.AddAction( i => i.AddPoints( points ) );
		extractor.Process( SVGPathParser.Parse( "M 0 0 H 10 V 10" ) );

		Assert.Equal( new List<Vector2>{ new Vector2( 0, 0 ), new Vector2( 10, 0 ), new Vector2( 10, 10 ) }, points );
	}

	[Fact]
	public void SvgArcFollowsRadiiAndRotation()
	{
		// Radii too small to span the end points grow to reach them: a half circle of radius 1.
		SVGArc.EndpointToCenterArc( Vector2.Zero, new Vector2( 2, 0 ), new Vector2( 0.5f, 0.5f ), 0, false, true, out var center, out var radii, out var angles );
		Assert.True( ( SVGArc.GetPointOnCenterArc( radii, 0, angles.X + angles.Y ) + center ).DistanceTo( new Vector2( 2, 0 ) ) < 0.0001f );
		Assert.True( Mathf.Abs( Mathf.Abs( angles.Y ) - Mathf.Pi ) < 0.0001f );

		// x-axis rotation 90: the 2 x 1 ellipse stands upright, so the half arc from (0, 0) to (0, 4) bulges by 1.
		SVGArc.EndpointToCenterArc( Vector2.Zero, new Vector2( 0, 4 ), new Vector2( 2, 1 ), 90, false, true, out center, out radii, out angles );
		Assert.True( ( SVGArc.GetPointOnCenterArc( radii, 90, angles.X + angles.Y / 2 ) + center ).DistanceTo( new Vector2( 1, 2 ) ) < 0.0001f );

		// The large-arc flag takes the long way round.
		SVGArc.EndpointToCenterArc( Vector2.Zero, new Vector2( 2, 0 ), new Vector2( 2, 2 ), 0, true, true, out _, out _, out angles );
		Assert.True( angles.Y > Mathf.Pi );
	}

	[Fact]
	public void RegexUtilityParsesNumbersColorsAndPaths()
	{
		Assert.Equal( -42, RegexUtility.ParseInt( "-42" ) );
		// Input that is not wholly an integer falls back to the given default, 7.
		Assert.Equal( 7, RegexUtility.ParseInt( "4x", 7 ) );
		Assert.Equal( new Color( 1, 128 / 255f, 0 ), RegexUtility.ParseColor( "#ff8000", Colors.Black ) );
		// Three-digit hex doubles each digit, so 8 becomes 0x88, which is 136.
		Assert.Equal( new Color( 1, 136 / 255f, 0 ), RegexUtility.ParseColor( "#f80", Colors.Black ) );
		// A percentage channel maps 50% to 0.5, and the alpha is taken as a plain fraction.
		Assert.Equal( new Color( 1, 0.5f, 0, 0.5f ), RegexUtility.ParseColor( "rgba(255, 50%, 0, 0.5)", Colors.Black ) );
		Assert.Equal( "a/b", RegexUtility.NormalizePath( "\\a//b/" ) );
		Assert.Equal( "res://addons/x.png", RegexUtility.Join( "res://addons", "x.png" ) );
		Assert.Equal( "res://a/b", RegexUtility.ParentPath( "res://a/b/c" ) );
		Assert.Equal( "1.234.567", RegexUtility.NumberWithThousandsSeperator( 1234567 ) );
		Assert.Equal( "0.1", 0.1f._G() );
		Assert.Equal( "3.0", 3f._G() );
		Assert.Equal( "  a\n    b", "    a\n      b".Indent() );

		// groups holds only the capture groups, counted from zero. The unmatched optional (z) is
		// null at position 1, and the second digit sits at string index 2.
		var result = "x12y".Exec( @"(\d)(z)?(\d)" );
		Assert.Equal( 1, result.match.index );
		Assert.Null( result.groups[ 1 ] );
		Assert.Equal( 2, result.groups[ 2 ].index );
	}

	[Fact]
	public void TextHelpers()
	{
		Assert.Equal( "ab", "abc".ExtractCommonStart( "abd" ) );
		Assert.Equal( "uppercase letter a", 'A'.MapCharacterToName() );
		Assert.Equal( "hash", '#'.MapCharacterToName() );
		Assert.Equal( "space", ' '.MapCharacterToName() );
		// A character without a name comes back as u plus its four hex digits.
		Assert.Equal( "u0040", '@'.MapCharacterToName() );
		Assert.Equal( "sampledColor", "sampled".ExtendVariableName( "color" ) );
	}

	[Fact]
	public void LexersSplitWordsAndCode()
	{
		var words = WordLexer.Lex( "ab  cd\nef" );
		// Whitespace runs and line breaks are kept as their own entries, and entries flagged
		// isDone are filtered out before comparing.
		Assert.Equal( new List<string>{ "ab", "  ", "cd", "\n", "ef" }, words.FindAll( e => ! e.isDone ).ConvertAll( e => e.match ) );
		Assert.True( words[ 3 ].Is( WordLexer.LineBreak ) );

		var lexer = new CSharpLexer();
		var code = lexer.LexToList( "em * 2.5 + pw // x" );
		// GrabMatches fills in the match text. Only the identifiers em and pw match CwordMatcher;
		// the number, operators and comment do not.
		lexer.GrabMatches( code, "em * 2.5 + pw // x" );
		Assert.Equal( new List<string>{ "em", "pw" }, code.FindAll( e => e.Is( LexerMatcherLibrary.CwordMatcher ) ).ConvertAll( e => e.match ) );

		lexer.LexToList( "em $ 2" );
		Assert.True( lexer.hasError );
	}

	[Fact]
	public void LinesMapperFindsLineOfOffset()
	{
		var mapper = new TextLinesMapper();
		mapper.Map( "ab\r\ncd\nef" );

		// Offset 5 is the d in the second line, which starts at 4 after the two-character \r\n
		// break.
		var line = mapper.GetLine( 5 );
		Assert.Equal( 4, line.contentOffset );
		Assert.Equal( "cd", line.GetContent( "ab\r\ncd\nef" ) );
		Assert.Equal( "ef", mapper.GetLine( 9 ).GetContent( "ab\r\ncd\nef" ) );
	}

	[Fact]
	public void ClassListsCombineEngineNodeNames()
	{
		var list = ExtendingGodotClassList.list;

		Assert.Equal( 67 + 48 + 83, list.Count );
		Assert.Contains( "Button", list );
		Assert.Contains( "Sprite2D", list );
		Assert.Contains( "MeshInstance3D", list );
	}
}
