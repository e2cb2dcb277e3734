/*
 * Keeps one float in a Godot resource whose inspector range runs from -1 to 8192; callers go
 * through GetFloatValue and SetFloatValue, and static methods create, clone or convert instances.
 */
using Godot;

namespace Welnevio;


[Tool]
[GlobalClass]
public partial class FloatDOFTransitionValue:BoxedFloatValue
{
	/// <summary>
	/// The range hint bounds only the editor slider; SetFloatValue and the Create methods store
	/// whatever value they are given without clamping.
	/// </summary>
	[Export( PropertyHint.Range, "-1,8192" )]
	public float value;

	public override float GetFloatValue()
	{
		return this.value;
	}

	public override void SetFloatValue( float value )
	{
		this.value = value;
	}

	public static FloatDOFTransitionValue Create( float value )
	{
		return new FloatDOFTransitionValue(){ value = value };
	}

	public static FloatDOFTransitionValue Create( double value )
	{
		return FloatDOFTransitionValue.Create( (float)value );
	}
	public static FloatDOFTransitionValue Clone( FloatDOFTransitionValue value, bool deepClone )
	{
		if ( deepClone )
		{
			return value != null? Create( value.value ):null;
		}

		return value;
	}

	public static FloatDOFTransitionValue Create( BoxedFloatValue floatValue )
	{
		if ( floatValue == null )
		{
			return null;
		}

		return new FloatDOFTransitionValue(){ value = floatValue.GetFloatValue() };
	}
}
