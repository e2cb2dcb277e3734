/*
 * Wraps one float in a Godot resource whose inspector slider spans 0 to 8, read and written
 * through the BoxedFloatValue accessors; static helpers build, copy or convert instances.
 */
using Godot;

namespace Welnevio;


[Tool]
[GlobalClass]
public partial class Float8Value:BoxedFloatValue
{
	[Export( PropertyHint.Range, "0,8" )]
	public float value;

	public override float GetFloatValue()
	{
		return this.value;
	}

	public override void SetFloatValue( float value )
	{
		this.value = value;
	}

	public static Float8Value Create( float value )
	{
		return new Float8Value(){ value = value };
	}

	public static Float8Value Create( double value )
	{
		return Float8Value.Create( (float)value );
	}
	public static Float8Value Clone( Float8Value value, bool deepClone )
	{
		if ( deepClone )
		{
			// A deep copy allocates a fresh instance with the same number, so later SetFloatValue
			// calls on either object stay separate; a null source gives null.
			return value != null? Create( value.value ):null;
		}

		return value;
	}

	public static Float8Value Create( BoxedFloatValue floatValue )
	{
		if ( floatValue == null )
		{
			return null;
		}

		return new Float8Value(){ value = floatValue.GetFloatValue() };
	}
}
