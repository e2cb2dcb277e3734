using Godot;
using Xunit;

namespace Welnevio.Tests;

public class OctahedralMappingTests
{
	[Fact]
	public void SphereMapsCentreAndCornersToPoles()
	{
		// The second argument decides where corner (0, 0) lands: the down pole when true, negative
		// Z when false.
		Assert.Equal( Vector3.Up, OctahedralMapping.Map( new Vector2( 0.5f, 0.5f ), true ) );
		Assert.Equal( Vector3.Down, OctahedralMapping.Map( Vector2.Zero, true ) );
		Assert.Equal( new Vector3( 0, 0, -1 ), OctahedralMapping.Map( Vector2.Zero, false ) );
	}
}
