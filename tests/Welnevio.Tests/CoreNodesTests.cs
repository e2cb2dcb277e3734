using Godot;
using Xunit;

namespace Welnevio.Tests;

public class CoreNodesTests
{
	class Target
	{
		public Inner inner = new Inner();
	}

	class Inner
	{
		public double amount = 1.5;
		public Color tint { get; set; } = new Color( 1, 0, 0 );
	}

	// TweenFloat/TweenColor: the full path resolves to the holder of the last member, which is
	// then read and written by name, with numbers converted to the member's type.
	[Fact]
	public void ReflectionPathResolvesHolderOfLastMember()
	{
		var target = new Target();

		var holder = ReflectionHelper.GetMemberByPath<object>( target, "inner/amount".Split( "/" ), false );
		Assert.Same( target.inner, holder );
		Assert.Null( ReflectionHelper.GetMemberByPath<object>( target, "missing/amount".Split( "/" ), false ) );

		Assert.Equal( 1.5f, ReflectionHelper.GetValue<float>( holder, "amount" ) );
		ReflectionHelper.SetValue( holder, "amount", 2.5f );
		Assert.Equal( 2.5, target.inner.amount );

		ReflectionHelper.SetValue( holder, "tint", new Color( 0, 1, 0 ) );
		Assert.Equal( new Color( 0, 1, 0 ), ReflectionHelper.GetValue<Color>( holder, "tint" ) );
	}
}
