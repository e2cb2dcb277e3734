using System;
using System.Collections.Generic;
using Godot;
using Xunit;

namespace Welnevio.Tests;

public class CoreMathTests
{
	static void Near( float expected, float actual, float tolerance = 0.0001f )
	{
		Assert.True( Math.Abs( expected - actual ) <= tolerance, $"expected {expected}, got {actual}" );
	}

	static void Near( Vector3 expected, Vector3 actual )
	{
		Assert.True( expected.DistanceTo( actual ) <= 0.0001f, $"expected {expected}, got {actual}" );
	}

	// J55: Arrays helpers, including the extension forms UIImage and FoliageQualitySettings call.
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

	// J56: BooleanLogic.Binary over the whole truth table.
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

	// The time line fires events in [last, position) and treats spans as closed ranges.
	[Fact]
	public void RangeDoubleBoundaries()
	{
		Assert.True( RangeDouble.ContainsExclusiveMax( 1, 2, 1 ) );
		Assert.False( RangeDouble.ContainsExclusiveMax( 1, 2, 2 ) );

		var frame = new RangeDouble( 1, 2 );
		Assert.True( frame.Contains( 2 ) );
		Assert.True( frame.Overlaps( new RangeDouble( 2, 3 ) ) );
		Assert.False( frame.Overlaps( new RangeDouble( 2.5, 3 ) ) );
	}

	[Fact]
	public void SeededRandomRepeatsAndStaysInRange()
	{
		var a = LCG.WithSeed( 1984 );
		var b = new LCG();
		b.SetSeed( 1984 );

		for ( int i = 0; i < 1000; i++ )
		{
			var v = a.Next();
			Assert.Equal( v, b.Next() );
			Assert.InRange( v, 0f, 0.99999999f );
		}

		Assert.Equal( 1984, a.GetSeed() );
		Assert.NotEqual( LCG.WithSeed( 1 ).Next(), LCG.WithSeed( 2 ).Next() );

		var seen = new HashSet<int>();
		var list = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };

		for ( int i = 0; i < 1000; i++ )
		{
			var n = a.IntegerInclusive( 3, 5 );
			Assert.InRange( n, 3, 5 );
			seen.Add( n );

			// UINumber overwrites an entry from the back fifth: indices 8..9 of 10.
			Assert.InRange( a.From( list, 8, 9 ), 8, 9 );
			Assert.InRange( a.IntegerExclusive( 4 ), 0, 3 );
			Assert.InRange( a.Polar( 2 ), -2f, 2f );
		}

		Assert.Equal( 3, seen.Count );
	}

	[Fact]
	public void RandomWeightsAndShuffle()
	{
		var random = LCG.WithSeed( 7 );
		var counts = new int[ 3 ];

		for ( int i = 0; i < 4000; i++ )
		{
			counts[ random.IndexFromUnnormalizedWeights( new List<float> { 1, 0, 3 } ) ]++;
		}

		Assert.Equal( 0, counts[ 1 ] );
		Assert.InRange( counts[ 2 ] / (float) counts[ 0 ], 2.5f, 3.5f );

		var list = new List<int> { 1, 2, 3, 4, 5, 6 };
		var shuffled = RandomList<int>.Randomize( list, LCG.WithSeed( 3 ) );
		Assert.Equal( shuffled, RandomList<int>.Randomize( list, LCG.WithSeed( 3 ) ) );
		Assert.Equal( new List<int> { 1, 2, 3, 4, 5, 6 }, list );
		shuffled.Sort();
		Assert.Equal( list, shuffled );

		var p = random.InSphere( 2 );
		Assert.True( p.Length() <= 2 );
	}

	[Fact]
	public void ListsSemanticsUsedByJobs()
	{
		var events = new List<string> { "a", "b", "c", "d", "e" };
		events.RemoveIncreasingSortedIndices( new List<int> { 1, 3 } );
		Assert.Equal( new List<string> { "a", "c", "e" }, events );

		Assert.True( Lists.AreEntriesEqual( Lists.From( "a", "c" ), new List<string> { "a", "c" } ) );
		Assert.False( Lists.AreEntriesEqual( Lists.From( "c", "a" ), new List<string> { "a", "c" } ) );
		Assert.Equal( new List<int> { 1, 2 }, Lists.FromEnumerable<int>( new[] { 1, 2 } ) );

		var mixed = new List<object> { 1, "x", 2, null };
		Assert.Equal( new List<int> { 1, 2 }, mixed.FilterType<object, int>() );
		Assert.Equal( 3, mixed.FilterNulls().Count );

		var output = new List<int> { 9 };
		Assert.Same( output, Lists.Map( new[] { 1, 2 }, v => v * 10, output ) );
		Assert.Equal( new List<int> { 9, 10, 20 }, output );

		Assert.Equal( "0:a,1:c", Lists.Map( Lists.From( "a", "c" ), ( s, i ) => i + ":" + s ).Join( "," ) );
		Assert.Equal( new List<int> { 1, 1, 2, 2 }, Lists.From( 1, 2 ).MultiMap( ( v, i ) => Lists.From( v, v ) ) );
		Assert.Equal( new List<int> { 1, 3 }, Lists.From( 1, 2, 3 ).FilterAndMap( ( v, i ) => i != 1, v => v ) );

		Assert.Equal( -1, new List<float>().IndexOfHighestValue( t => t ) );
		Assert.Equal( 1, Lists.From( 3f, 7f, 7f ).IndexOfHighestValue( t => t ) );
		Assert.Equal( "bb", Lists.From( "a", "bb", "c" ).GetWithHighestValue( s => s.Length ) );

		var cache = Lists.From( "x", "y", "z" );
		cache.SwapTowardsBegin( 2, 1 );
		Assert.Equal( new List<string> { "x", "z", "y" }, cache );

		var flags = Lists.From( "a" );
		flags.Union( Lists.From( "a", "b" ) );
		flags.Add( (List<string>) null );
		Assert.Equal( new List<string> { "a", "b" }, flags );
		Assert.Equal( "b", flags.PopLast() );
	}

	[Fact]
	public void MapListDropsEmptyKeysAndMultiMapNests()
	{
		var references = new MapList<string, string>();
		references.AddIfNotPresent( "hover", "r1" );
		references.AddIfNotPresent( "hover", "r1" );
		references.Add( "hover", "r2" );

		Assert.Equal( 2, references[ "hover" ].Count );
		Assert.True( references.Remove( "hover", "r1" ) );
		Assert.True( references.Remove( "hover", "r2" ) );
		Assert.False( references.Remove( "hover", "r2" ) );
		Assert.Empty( references.Keys );

		var map = new MultiMap<string, int, string>();
		Assert.False( map.Has( "a", 1 ) );
		map.Set( "a", 1, "x" );
		Assert.True( map.Has( "a", 1 ) );
		Assert.Equal( "x", map[ "a" ][ 1 ] );
	}

	// TimeLineManager's process callbacks may add and remove callbacks while they run.
	[Fact]
	public void QueueListAppliesChangesAroundIteration()
	{
		var list = new QueueList<string>();
		var calls = new List<string>();

		list.QueueInsert( "a" );
		list.QueueInsert( "b" );
		list.IterateAndResolve( s =>
		{
			calls.Add( s );
			list.QueueRemoval( "b" );
			list.QueueInsert( "c" );
		} );

		Assert.Equal( new List<string> { "a", "b" }, calls );

		calls.Clear();
		list.IterateAndResolve( s => calls.Add( s ) );
		Assert.Equal( new List<string> { "a", "c", "c" }, calls );
	}

	[Fact]
	public void MathXMappings()
	{
		// FoliageQualitySettings: presets 50 (x0.5) and 100 (x1.0) at quality 75 give x0.75.
		Near( 0.75f, 75f.RemapClamped( 50, 100, 0.5f, 1 ) );
		Near( 1f, 175f.RemapClamped( 50, 100, 0.5f, 1 ) );
		Near( 0.6f, MathX.NormalizeClamped( 0.97f, 1, 0.95f ), 0.001f );
		Near( 15f, MathX.Map( 0.5f, 0, 1, 10, 20 ) );
		Near( 330f, ( -30f ).Repeat( 360 ) );
		Assert.Equal( 7, MathX.Repeat( -1, 8 ) );
		Near( -20f, MathX.AngleDelta( 10, 350 ) );
		Near( 0.5f, MathX.Clamp01( 0.5f, 0 ) );
		Near( 0f, MathX.Clamp01( float.NaN, 0 ) );
		Near( 2048f, MathX.NextPowerOfTwo( 1200 ) );
		Assert.Equal( 3, MathX.NextPowerOfTwoExponent( 5 ) );
		Near( 1f, MathX.Min( 4, 1, 3 ) );
		Near( 4f, MathX.Max( 4, 1, 3 ) );
		Near( 0.25f, MathX.Vector2ToRadians( MathX.RadiansToVector2( 0.25f ) ) );

		// QuadTree stores its root cells x-major; an index outside the grid gives no cell.
		Assert.Equal( 1 * 3 + 2, MathX.MultiIndexToFlatIndex( new Vector2I( 1, 2 ), new Vector2I( 2, 3 ) ) );
		Assert.Equal( -1, MathX.MultiIndexToFlatIndex( new Vector2I( 0, 3 ), new Vector2I( 2, 3 ) ) );
	}

	[Fact]
	public void Math2DSnapping()
	{
		Assert.Equal( new Vector2( 0, -4 ), Math2D.SnapFloored( new Vector2( 1.5f, -2.5f ), new Vector2( 2, 2 ) ) );
		Assert.Equal( new Vector2( 2, -2 ), Math2D.SnapCeiled( new Vector2( 1.5f, -2.5f ), new Vector2( 2, 2 ) ) );
		Assert.Equal( new Vector3( 2, -2, 4 ), Math3D.SnapCeiled( new Vector3( 1.5f, -2.5f, 3.5f ), Vector3.One * 2 ) );
		Assert.Equal( new Vector2( 15, 30 ), Math2D.Map( new Vector2( 0.5f, 1 ), Vector2.Zero, Vector2.One, new Vector2( 10, 20 ), new Vector2( 20, 30 ) ) );
		Assert.Equal( 1, new Line2( Vector2.Zero, new Vector2( 2, 0 ) ).DistanceToPoint( new Vector2( 3, 0 ) ) );
	}

	[Fact]
	public void Math3DRotations()
	{
		var forward = new Vector3( 1, 0, 1 ).Normalized();
		Near( forward, Math3D.LookRotation( forward, Vector3.Up, false ) * Vector3.Forward );
		Near( forward, Math3D.LookRotation( forward, true ) * Vector3.Back );
		Near( Vector3.Up, Math3D.LookRotation( Vector3.Up, Vector3.Up, false ) * Vector3.Forward );

		var a = Math3D.RotateYDegrees( 30 );
		var b = Math3D.FromEulerDegrees( new Vector3( 10, 80, 0 ) );
		Near( b * Vector3.Right, Math3D.GetQuaternionDifference( a, b ) * a * Vector3.Right );

		var normal = new Vector3( 0, 1, 1 ).Normalized();
		Near( normal, Math3D.AlignUp( Math3D.RotateY( 1 ), normal ) * Vector3.Up );

		var t1 = Math3D.TRS( Vector3.One, a, new Vector3( 2, 1, 1 ) );
		var t2 = Math3D.TRS( Vector3.One, Math3D.QuaternionToVector4( a ), new Vector3( 2, 1, 1 ) );
		Near( t1 * Vector3.Right, t2 * Vector3.Right );
		Near( Vector3.One + a * new Vector3( 2, 0, 0 ), t1 * Vector3.Right );

		Assert.Equal( Quaternion.Identity, new Quaternion( 0, 0, 0, 0 ).GetNormalized() );
		Assert.False( new Vector3( float.NaN, 0, 0 ).IsValid() );
		Near( new Vector3( 1, 2, 3 ), Math3D.ComputeAverage( new List<Vector3> { new Vector3( 0, 2, 3 ), new Vector3( 2, 2, 3 ) } ) );
		Near( new Vector3( 0, 10, 5 ), Math3D.LerpComponents( Vector3.Zero, Vector3.One * 10, new Vector3( 0, 1, 0.5f ) ) );
	}

	[Fact]
	public void PerlinNoiseRangesAndRepeats()
	{
		float min = 1, max = 0;

		for ( int i = 0; i < 2000; i++ )
		{
			var p = new Vector3( i * 0.37f, i * -0.11f, i * 0.23f );
			var v = Noise.Perlin( p );
			min = Math.Min( min, v );
			max = Math.Max( max, v );

			Assert.Equal( v, Noise.Perlin( p ) );
			var polar = Noise.PerlinPolar3( p );
			Assert.InRange( polar.X, -1f, 1f );
			Assert.InRange( polar.Z, -1f, 1f );
		}

		Assert.True( min < 0.3f && max > 0.7f, $"{min} {max}" );
		Assert.Equal( Noise.CreateSeed( new Vector3( 1, 2, 3 ) ), Noise.CreateSeed( new Vector3( 1, 2, 3 ) ) );
		Assert.NotEqual( Noise.CreateSeed( new Vector3( 1, 2, 3 ) ), Noise.CreateSeed( new Vector3( 1, 2, 4 ) ) );
		Assert.Equal( Noise.Perlin( new Vector2( 1.3f, 2.7f ) ), Noise.PerlinXZ( new Vector3( 1.3f, 9, 2.7f ) ) );
	}

	[Fact]
	public void ColorSpacesAndHSL()
	{
		var c = new Color( 0.2f, 0.5f, 0.9f, 0.4f );

		var back = ColorX.LinearToSRGB( c.SRGBtoLinear() );
		Near( c.R, back.R );
		Near( c.B, back.B );
		Near( 0.2140f, 0.5f.SRGBtoLinear(), 0.001f );
		Near( 0.25f, new Color( 0.5f, 0.5f, 0.5f ).Gamma( 2 ).R );
		Near( 0.2f, c.Fade( 0.5f ).A );

		var hsl = HSLColor.FromRGBA( c );
		Near( 214.2857f, hsl.h, 0.01f );
		var rgba = hsl.ToRGBA();
		Near( c.R, rgba.R );
		Near( c.G, rgba.G );
		Near( c.B, rgba.B );
		Near( c.A, rgba.A );

		// Hue is lerped the short way round: 350 and 30 meet at 10, not at 190.
		var mixed = HSLColor.LerpWithHueInRGB( new HSLColor( 350, 1, 0.5f, 1 ), new HSLColor( 30, 0, 0.5f, 0 ), new Vector4( 0.5f, 0.5f, 0, 1 ) );
		mixed.ClampToLimits();
		Assert.InRange( mixed.h, 0f, 20f );
		Near( 0.5f, mixed.s );
		Near( 0f, mixed.a );

		// RegexUtility parses hsl() through HSLColor.
		var green = RegexUtility.ParseColor( "hsl(120, 100%, 25%)", Colors.Black );
		Near( 0f, green.R );
		Near( 0.5f, green.G );
		Near( 0f, green.B );

		var from = ColorX.From( new List<float> { 255, 0, 51 }, 255 );
		Assert.Equal( new Color( 1, 0, 0.2f, 1 ), from );
		Assert.Equal( new Color( 0.5f, 0.5f, 0.5f, 1 ), ColorBlendMode.Blend( ColorBlendModeType.Multiply, new Color( 1, 0.5f, 1, 1 ), new Color( 0.5f, 1, 0.5f, 1 ) ) );
	}

	[Fact]
	public void PointAverageBlendsColors()
	{
		var points = new List<PointClouds.Point>
		{
			new PointClouds.Point { color = new Color( 1, 0, 0, 1 ), normal = Vector3.Up },
			new PointClouds.Point { color = new Color( 0, 0, 1, 0 ), normal = Vector3.Up },
		};

		Assert.Equal( new Color( 0.5f, 0, 0.5f, 0.5f ), PointClouds.Point.AsAverage( points ).color );
		Assert.Equal( new Color( 0.75f, 0, 0.25f, 0.75f ), points[ 0 ].Lerp( points[ 1 ], 0.25f ).color );
	}

	[Fact]
	public void SvgArcAndBezierCurves()
	{
		SVGArc.EndpointToCenterArc( Vector2.Zero, new Vector2( 2, 0 ), new Vector2( 0.5f, 0.5f ), 0, false, true, out var center, out var radii, out var angles );

		// Radii too small to span the end points grow to 1.
		Near( 1, radii.X );
		Near( 1, center.X );
		Near( 0, center.Y );
		Near( MathF.PI, Math.Abs( angles.Y ) );

		var start = SVGArc.GetPointOnCenterArc( radii, 0, angles.X ) + center;
		var end = SVGArc.GetPointOnCenterArc( radii, 0, angles.X + angles.Y ) + center;
		Assert.True( start.DistanceTo( Vector2.Zero ) < 0.0001f );
		Assert.True( end.DistanceTo( new Vector2( 2, 0 ) ) < 0.0001f );

		SVGArc.EndpointToCenterArc( Vector2.Zero, new Vector2( 2, 0 ), new Vector2( 2, 2 ), 0, true, true, out var bigCenter, out _, out var bigAngles );
		Assert.True( Math.Abs( bigAngles.Y ) > MathF.PI );
		Assert.True( bigAngles.Y > 0 );

		Assert.Equal( new Vector2( 1, 0.75f ), CubicBezier.Compute( 0.5f, Vector2.Zero, new Vector2( 0, 1 ), new Vector2( 2, 1 ), new Vector2( 2, 0 ) ) );
		Assert.Equal( new Vector2( 1, 0.5f ), QuadraticBezier.Compute( 0.5f, Vector2.Zero, new Vector2( 1, 1 ), new Vector2( 2, 0 ) ) );
	}

	[Fact]
	public void SmoothingIsFrameRateIndependent()
	{
		var once = new Smoother().SmoothWithCoefficient( 0, 10, 0.5f, 0.02f, 0.01f );

		var stepped = new Smoother();
		var twice = stepped.SmoothWithCoefficient( 0, 10, 0.5f, 0.005f, 0.01f );
		Assert.Equal( 0, twice );
		twice = stepped.SmoothWithCoefficient( twice, 10, 0.5f, 0.015f, 0.01f );

		Near( 7.5f, once );
		Near( once, twice );

		var half = Smoother.SmoothTimeVariant( Vector3.Zero, Vector3.One, 0.05f, 10 );
		half = Smoother.SmoothTimeVariant( half, Vector3.One, 0.05f, 10 );
		Near( half, Smoother.SmoothTimeVariant( Vector3.Zero, Vector3.One, 0.1f, 10 ) );
		Near( Vector3.Zero, Smoother.SmoothTimeVariant( Vector3.Zero, Vector3.One, 0.1f, 0 ) );

		var runs = 0;
		Safe.While( () => true, () => runs++ );
		Assert.Equal( Safe.maxIterations, runs );
	}

	[Fact]
	public void SmallConversions()
	{
		Near( 0.5012f, MathAudio.DecibelsToAmplitude( -6 ), 0.001f );
		Near( -12f, MathAudio.AmplitudeToDecibels( MathAudio.DecibelsToAmplitude( -12 ) ) );

		Assert.Equal( new byte[] { 0, 0, 128, 63, 2, 1, 0, 0 }, Lists.FromLists( new List<byte>( Bytes.Convert( new List<float> { 1 } ) ), new List<byte>( Bytes.Convert( new List<int> { 258 } ) ) ).ToArray() );

		Assert.True( TrilleanLogic.Matches( Trillean.Any, false, true ) );
		Assert.False( TrilleanLogic.Matches( Trillean.True, false, true ) );
		Assert.True( TrilleanLogic.Matches( Trillean.False, false, false ) );
		Assert.True( TrilleanLogic.ToBool( Trillean.Any, true ) );
		Assert.False( TrilleanLogic.ToBool( Trillean.False, true ) );
	}
}
