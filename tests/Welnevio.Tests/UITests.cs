/*
 * Tests the drag state kept by UIDragging.EditableUIDraggingEvent through start, move and end, and
 * the copy and label of TextAnchor.
 */
using Godot;
using Xunit;

namespace Welnevio.Tests;

public class UITests
{
	[Fact]
	public void DraggingEventTracksMovementAndPhases()
	{
		var ev = new UIDragging.EditableUIDraggingEvent( MouseButton.Left );

		ev.SetStart( new Vector2( 10, 10 ) );
		Assert.True( ev.isStart );
		Assert.True( ev.isLeftMouseButton );

		ev.UpdatePosition( new Vector2( 13, 14 ) );
		Assert.True( ev.isDragging );
		// From (10,10) to (13,14) the offset is (3,4), so its length is 5.
		Assert.Equal( new Vector2( 3, 4 ), ev.distanceToStart );
		Assert.Equal( new Vector2( 3, 4 ), ev.movementSinceLastFrame );
		Assert.Equal( 5f, ev.maximumMovement );

		ev.UpdatePosition( new Vector2( 11, 10 ), true );
		Assert.True( ev.isEnd );
		// The end move, from (13,14) to (11,10), is (-2,-4). Its distance to the start is only
		// (1,0), so the maximum stays 5.
		Assert.Equal( new Vector2( -2, -4 ), ev.movementSinceLastFrame );
		Assert.Equal( new Vector2( 13, 14 ), ev.furthestPointToStart );
		Assert.Equal( 5f, ev.maximumMovement );

		// the UI reuses one event per button: a new drag starts its maximum afresh
		ev.SetStart( Vector2.Zero );
		ev.UpdatePosition( new Vector2( 1, 0 ) );
		Assert.Equal( 1f, ev.maximumMovement );
		Assert.Equal( new Vector2( 1, 0 ), ev.furthestPointToStart );
	}

	[Fact]
	public void TextAnchorCopiesItsPositionAndDescribesIt()
	{
		var copy = new TextAnchor( 3, 5 ).Copy();
		Assert.Equal( ( 3, 5 ), ( copy.lineIndex, copy.characterIndex ) );
		// The label format is the line index, then the character index in parentheses.
		Assert.Equal( "3 (5)", copy.info );
	}
}
