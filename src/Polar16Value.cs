/*
 * Boxes one float in a Godot resource limited in the inspector to -16 through 16, with overrides
 * for reading and writing it and static helpers to make, copy and convert instances.
 */
using Godot;

namespace Welnevio;


[Tool]
[GlobalClass]
public partial class Polar16Value:BoxedFloatValue
{
	[Export( PropertyHint.Range, "-16,16" )]
	public float value;

	public override float GetFloatValue()
	{
		return this.value;
	}

	public override void SetFloatValue( float value )
	{
		this.value = value;
	}

	public static Polar16Value Create( float value )
	{
		return new Polar16Value(){ value = value };
	}

	public static Polar16Value Create( double value )
	{
		return Polar16Value.Create( (float)value );
	}
	public static Polar16Value Clone( Polar16Value value, bool deepClone )
	{
		if ( deepClone )
		{
			return value != null? Create( value.value ):null;
		}

		return value;
	}

	/// <summary>
	/// Converts from any BoxedFloatValue subclass by copying its number as is: a Polar1024Value
	/// holding 500 yields a Polar16Value holding 500, and null input gives null.
	/// </summary>
	public static Polar16Value Create( BoxedFloatValue floatValue )
	{
		if ( floatValue == null )
		{
			return null;
		}

		return new Polar16Value(){ value = floatValue.GetFloatValue() };
	}
}
