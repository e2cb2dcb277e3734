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
		Assert.Equal( new Vector2( 3, 4 ), ev.distanceToStart );
		Assert.Equal( new Vector2( 3, 4 ), ev.movementSinceLastFrame );
		Assert.Equal( 5f, ev.maximumMovement );

		ev.UpdatePosition( new Vector2( 11, 10 ), true );
		Assert.True( ev.isEnd );
		Assert.Equal( new Vector2( -2, -4 ), ev.movementSinceLastFrame );
		Assert.Equal( new Vector2( 13, 14 ), ev.furthestPointToStart );
		Assert.Equal( 5f, ev.maximumMovement );
	}

	[Fact]
	public void TextAnchorCopiesAndShowsLineAndCharacter()
	{
		var anchor = new TextAnchor( 3, 5 );
		var copy = anchor.Copy();

		Assert.NotSame( anchor, copy );
		Assert.Equal( "3 (5)", copy.info );
	}

	[Fact]
	public void StylePropertyNamesMatchShaderNamesOnlyForShaderProperties()
	{
		var width = UIStyleNumberPropertyAndName.Create( UIStyleNumberProperty.Width, "" );
		Assert.True( width.Matches( UIStyleNumberProperty.Width, null ) );
		Assert.False( width.Matches( UIStyleNumberProperty.Height, "" ) );

		var shaderNumber = UIStyleNumberPropertyAndName.Create( UIStyleNumberProperty.FloatShaderProperty, "offset.x" );
		Assert.False( shaderNumber.Matches( UIStyleNumberProperty.FloatShaderProperty, "offset.y" ) );

		var shaderColor = UIStyleColorPropertyAndName.Create( UIStyleColorProperty.ColorShaderProperty, "tint" );
		Assert.True( shaderColor.Matches( UIStyleColorProperty.ColorShaderProperty, "tint" ) );
		Assert.False( shaderColor.Matches( UIStyleColorProperty.ColorShaderProperty, "glow" ) );
	}

	[Fact]
	public void ModifierKeysGetTheirOwnIconDefinition()
	{
		Assert.True( KeySensor.IsModifierKey( Key.Shift ) );
		Assert.True( KeySensor.IsModifierKey( Key.Ctrl ) );
		Assert.False( KeySensor.IsModifierKey( Key.A ) );
	}

	[Fact]
	public void UnassignedSensorIsNeverDown()
	{
		Assert.False( Sensors.IsDown( null ) );
	}
}
