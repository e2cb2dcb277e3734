using System;
using Godot;
using Xunit;

namespace Welnevio.Tests;

public class RenderingTests
{
	/// <summary>
	/// These read the n-th 4-byte slot in machine byte order.
	/// </summary>
	static float F( byte[] bytes, int index ) => BitConverter.ToSingle( bytes, index * 4 );
	static int I( byte[] bytes, int index ) => BitConverter.ToInt32( bytes, index * 4 );

	[Fact]
	public void PushConstantsPackFloatsThenIntsPaddedTo16Bytes()
	{
		var constants = new RDPushConstants();
		// Floats are packed first in argument order (1, 2, 3, 5, 6, 7, 8) and the int follows.
		// That makes 8 slots, or 32 bytes, already a multiple of 16.
		constants.Set( 1f, new Vector2( 2, 3 ), 4, new Color( 5, 6, 7, 8 ) );

		var bytes = constants.bytes;

		Assert.Equal( 32, bytes.Length );
		Assert.Equal( new float[]{ 1, 2, 3, 5, 6, 7, 8 }, new float[]{ F( bytes, 0 ), F( bytes, 1 ), F( bytes, 2 ), F( bytes, 3 ), F( bytes, 4 ), F( bytes, 5 ), F( bytes, 6 ) } );
		Assert.Equal( 4, I( bytes, 7 ) );
	}

	[Fact]
	public void PushConstantsRefilledWithFewerValuesPackOnlyTheNewOnes()
	{
		var constants = new RDPushConstants();
		// Six values, 24 bytes. Reading bytes packs them, so stale data is present before the
		// refill.
		constants.Set( 1f, 2f, 3f, 4f, 5f, 6 );
		_ = constants.bytes;

		// One float is 4 bytes, padded to 16. Slot 1 must read 0, not the old 2f, while
		// internalSize still reports 6.
		constants.Set( 9f );
		var bytes = constants.bytes;

		Assert.Equal( 16, bytes.Length );
		Assert.Equal( 9f, F( bytes, 0 ) );
		Assert.Equal( 0, I( bytes, 1 ) );
		Assert.Equal( 6, constants.internalSize );
	}

	[Fact]
	public void ContextErrorLatchesAndIsKeptAsMessage()
	{
		var context = new RDContext();

		context.Verbose( "creating", 1 );
		Assert.False( context.HasError() );

		// The message joins its parts with a space; the Verbose call is entry 0.
		context.Error( "Invalid shader", "a.glsl" );
		Assert.Equal( MessageType.Error, context.messages[ 1 ].type );
		Assert.Equal( "Invalid shader a.glsl", context.messages[ 1 ].content );

		context.messages.Clear();

		// HasError stays set even after the messages are cleared.
		Assert.True( context.HasError() );
	}

	[Fact]
	public void BufferIndicesMapRowByRowAndOutsideGivesMinusOne()
	{
		var buffer = TextureCombinerBuffer.Create( 4, 3 );

		// Width 4, so index = y * 4 + x = 2 * 4 + 1 = 9. An x outside 0..3 gives -1 instead of
		// wrapping to another row.
		Assert.Equal( 9, buffer.ComputeIndexFromPosition( 1, 2 ) );
		Assert.Equal( new Vector2I( 1, 2 ), buffer.ComputePositionFromIndex( 9 ) );
		Assert.Equal( -1, buffer.ComputeIndexFromPosition( -1, 1 ) );
		Assert.Equal( -1, buffer.ComputeIndexFromPosition( 4, 0 ) );
	}

	[Fact]
	public void BufferSamplesBilinearBetweenPixelCentres()
	{
		var buffer = TextureCombinerBuffer.Create( 2, 1 );
		buffer.SetIndexed( 0, new Color( 0, 0, 0, 1 ) );
		buffer.SetIndexed( 1, new Color( 1, 0, 0, 1 ) );

		// Pixel centres sit at u 0.25 and 0.75. Halfway between them gives 0.5, u 0.25 gives pixel
		// 0 alone, and u 1 past the last centre gives pixel 1.
		Assert.Equal( 0.5f, buffer.SampleBilinearUV( new Vector2( 0.5f, 0.5f ) ).R, 5 );
		Assert.Equal( 0f, buffer.SampleBilinearUV( new Vector2( 0.25f, 0.5f ) ).R, 5 );
		Assert.Equal( 1f, buffer.SampleBilinearUV( new Vector2( 1f, 0.5f ) ).R, 5 );
	}

	[Fact]
	public void ProcessingRectUVsHitThePixelCentresOfTheOutput()
	{
		var source = TextureCombinerBuffer.Create( 4, 4 );
		source.SetIndexed( source.ComputeIndexFromPosition( 3, 2 ), new Color( 1, 1, 1, 1 ) );

		var output = TextureCombinerBuffer.Create( 4, 4 );
		var rect = TextureCombinerProcessingRect.Create( output, 2, 2, 2, 2 );

		// Relative (1, 0) in a rect at (2, 2) is output pixel (3, 2). Its UV is that pixel's
		// centre, so sampling returns source pixel (3, 2) with nothing from its neighbours.
		rect.SetOutputRelative( 1, 0, source.SampleBilinearUV( rect.GetRelativeUV( 1, 0 ) ) );

		Assert.Equal( new Color( 1, 1, 1, 1 ), output.GetIndexed( output.ComputeIndexFromPosition( 3, 2 ) ) );
	}

	[Fact]
	public void UnblendBlackDividesColourByAlphaAboveTheThreshold()
	{
		var buffer = TextureCombinerBuffer.Create( 2, 1 );
		buffer.SetIndexed( 0, new Color( 0.25f, 0, 0, 0.5f ) );
		buffer.SetIndexed( 1, new Color( 0.02f, 0, 0, 0.02f ) );

		// Threshold 10/255 ≈ 0.039. Pixel 0 (alpha 0.5) becomes 0.25 / 0.5 = 0.5, and pixel 1
		// (alpha 0.02) is left as it is. Alpha never changes.
		buffer.UnblendBlack( 10f / 255f );

		Assert.Equal( new Color( 0.5f, 0, 0, 0.5f ), buffer.GetIndexed( 0 ) );
		Assert.Equal( new Color( 0.02f, 0, 0, 0.02f ), buffer.GetIndexed( 1 ) );
	}

	[Fact]
	public void AtlasGridIsTheSmallestNearSquareThatFits()
	{
		// 5 fits a 3 x 2 grid; 7 does not, so it grows to 3 x 3.
		Assert.Equal( new Vector2I( 3, 2 ), TextureMerger.ComputeTextureAlignment( 5 ) );
		Assert.Equal( new Vector2I( 3, 3 ), TextureMerger.ComputeTextureAlignment( 7 ) );
		Assert.Equal( new Vector2I( 1, 1 ), TextureMerger.ComputeTextureAlignment( 1 ) );
	}

	[Fact]
	public void AtlasCellsFillRowByRow()
	{
		// Cell 4 with 3 columns is column 1, row 1, giving x 1/3..2/3 and y 0.5..1. Flipping swaps
		// the y bounds, and 5 gives column 2, row 1.
		var rectangle = TextureMerger.GetUVRectangle( new Vector2I( 3, 2 ), 4 );
		Assert.Equal( new Vector2( 1f / 3, 0.5f ), rectangle.min );
		Assert.Equal( new Vector2( 2f / 3, 1f ), rectangle.max );

		var flipped = TextureMerger.GetUVRectangle( new Vector2I( 3, 2 ), 4, true );
		Assert.Equal( 0.5f, flipped.min.Y );
		Assert.Equal( 0f, flipped.max.Y );

		var box = TextureMerger.GetUVAlignmentBoxFor( new Vector2I( 3, 2 ), 5 );
		Assert.Equal( new Vector2( 2f / 3, 0.5f ), box.min );
		Assert.Equal( new Vector2( 1f, 1f ), box.max );
	}

	[Fact]
	public void BillboardQuadShowsItsAtlasCellUpright()
	{
		// The merger renders cell 0 of a 2x2 atlas at the bottom left: texture UV x 0..0.5, y 0.5..1.
		var uv = TextureMerger.GetUVRectangle( new Vector2I( 2, 2 ), 0, true );
		var quad = new MeshGeometry( true, true, false, false );
		// Corners with negative x get u 0 and corners with negative y get v 1, so the flipped cell
		// shows upright.
		quad.AddQuad( Quaternion.Identity, 2, uv.min, uv.max );

		for ( int i = 0; i < quad.vertices.Count; i++ )
		{
			var corner = quad.vertices[ i ];
			Assert.Equal( new Vector2( corner.X < 0 ? 0 : 0.5f, corner.Y < 0 ? 1 : 0.5f ), quad.uvs[ i ] );
		}
	}
}
