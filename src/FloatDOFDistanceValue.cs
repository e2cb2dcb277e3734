/*
 * Holds a single float in a Godot resource with an inspector range of 0.01 to 8192, exposed
 * through the overridden BoxedFloatValue get and set methods and created by static factories.
 */
using Godot;

namespace Welnevio;


[Tool]
[GlobalClass]
public partial class FloatDOFDistanceValue:BoxedFloatValue
{
	[Export( PropertyHint.Range, "0.01,8192" )]
	public float value;

	public override float GetFloatValue()
	{
		return this.value;
	}

	public override void SetFloatValue( float value )
	{
		this.value = value;
	}

	public static FloatDOFDistanceValue Create( float value )
	{
		return new FloatDOFDistanceValue(){ value = value };
	}

	public static FloatDOFDistanceValue Create( double value )
	{
		// The double is narrowed to float, so a value such as 0.1 is kept only to float precision
		// and reads back as about 0.100000001.
		return FloatDOFDistanceValue.Create( (float)value );
	}
	public static FloatDOFDistanceValue Clone( FloatDOFDistanceValue value, bool deepClone )
	{
		if ( deepClone )
		{
			return value != null? Create( value.value ):null;
		}

		return value;
	}

	public static FloatDOFDistanceValue Create( BoxedFloatValue floatValue )
	{
		if ( floatValue == null )
		{
			return null;
		}

		return new FloatDOFDistanceValue(){ value = floatValue.GetFloatValue() };
	}
}
