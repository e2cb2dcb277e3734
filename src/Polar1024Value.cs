/*
 * Stores a single float in a Godot resource with a symmetric inspector range of -1024 to 1024,
 * accessed through the BoxedFloatValue overrides and built by static factory and clone helpers.
 */
using Godot;

namespace Welnevio;


[Tool]
[GlobalClass]
public partial class Polar1024Value:BoxedFloatValue
{
	[Export( PropertyHint.Range, "-1024,1024" )]
	public float value;

	public override float GetFloatValue()
	{
		return this.value;
	}

	public override void SetFloatValue( float value )
	{
		this.value = value;
	}

	public static Polar1024Value Create( float value )
	{
		return new Polar1024Value(){ value = value };
	}

	public static Polar1024Value Create( double value )
	{
		return Polar1024Value.Create( (float)value );
	}
	public static Polar1024Value Clone( Polar1024Value value, bool deepClone )
	{
		if ( deepClone )
		{
			return value != null? Create( value.value ):null;
		}

		// A shallow clone hands back the same reference, so writes through either variable change
		// one shared instance.
		return value;
	}

	public static Polar1024Value Create( BoxedFloatValue floatValue )
	{
		if ( floatValue == null )
		{
			return null;
		}

		return new Polar1024Value(){ value = floatValue.GetFloatValue() };
	}
}
