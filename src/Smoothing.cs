/*
 * Smooths values over time by keeping a separate current value for float, Vector2, Vector3,
 * Vector4, Quaternion and Color. Each step moves that value toward a new target by the amount
 * _ComputeInterpolationAmount gives for the frame delta. The base amount is 0, so only a subclass
 * that overrides it makes values move. The static Apply helpers return the value unchanged when no
 * Smoothing is given, and ApplyWith seeds the current value from an old value before taking one
 * step. ComputeDuration borrows the float state to estimate how long smoothing takes to settle.
 */
#nullable enable

using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Smoothing:Resource
{	
	float _currentFloat;

	public void SetCurrent( float value )
	=> _currentFloat = value;

	public void SetCurrent( Vector2 value )
	=> _currentVector2 = value;

	public void SetCurrent( Vector3 value )
	=> _currentVector3 = value;

	public void SetCurrent( Vector4 value )
	=> _currentVector4 = value;

	public void SetCurrent( Quaternion quaternion )
	=> _currentQuaternion = quaternion;

	public void SetCurrent( Color color )
	=> _currentColor = color;

	public float Smooth( float nextValue, float delta )
	{
		_currentFloat = Mathf.Lerp( _currentFloat, nextValue, _ComputeInterpolationAmount( delta ) );
		return _currentFloat;
	}

	public static float Apply( Smoothing? sm, float value, float delta )
	{
		if ( sm == null ) return value;
		return sm.Smooth( value, delta );
	}

	public static float ApplyWith( Smoothing? sm, float oldValue, float nextValue, float delta )
	{
		if ( sm == null ) return nextValue;
		sm._currentFloat = oldValue;
		return sm.Smooth( nextValue, delta );
	}

	Vector2 _currentVector2 = Vector2.Zero;

	public Vector2 Smooth( Vector2 nextValue, float delta )
	{
		_currentVector2 = _currentVector2.Lerp( nextValue, _ComputeInterpolationAmount( delta ) );
		return _currentVector2;
	}

	public static Vector2 Apply( Smoothing? sm, Vector2 value, float delta )
	{
		if ( sm == null ) return value;
		return sm.Smooth( value, delta );
	}

	/// <summary>
	/// The angle is smoothed as the Vector2 from MathX.RadiansToVector2 and then read back, so it
	/// shares the Vector2 state with plain Vector2 smoothing.
	/// </summary>
	public static float ApplyDegrees( Smoothing? sm, float value, float delta )
	{
		var radians = Mathf.DegToRad( value );
		var v = MathX.RadiansToVector2( radians );
		var r = Smoothing.Apply( sm, v, delta );
		return Mathf.RadToDeg( MathX.Vector2ToRadians( r ) );
	}

	public static float ApplyDegreesWith( Smoothing? sm, float oldValue, float nextValue, float delta )
	{
		var oldRadians = Mathf.DegToRad( oldValue );
		var nextRadians = Mathf.DegToRad( nextValue );
		var v = MathX.RadiansToVector2( oldRadians );
		var w = MathX.RadiansToVector2( nextRadians );
		var r = Smoothing.ApplyWith( sm, v, w, delta );
		return Mathf.RadToDeg( MathX.Vector2ToRadians( r ) );
	}

	public static Vector2 ApplyWith( Smoothing? sm, Vector2 oldValue, Vector2 nextValue, float delta )
	{	
		if ( sm == null ) return nextValue;
		sm._currentVector2 = oldValue;
		return sm.Smooth( nextValue, delta );
	}

	Vector3 _currentVector3 = Vector3.Zero;

	public Vector3 Smooth( Vector3 nextValue, float delta )
	{
		_currentVector3 = _currentVector3.Lerp( nextValue, _ComputeInterpolationAmount( delta ) );
		return _currentVector3;
	}

	public static Vector3 Apply( Smoothing? sm, Vector3 value, float delta )
	{
		if ( sm == null ) return value;
		return sm.Smooth( value, delta );
	}

	Vector4 _currentVector4 = Vector4.Zero;

	public Vector4 Smooth( Vector4 nextValue, float delta )
	{
		_currentVector4 = _currentVector4.Lerp( nextValue, _ComputeInterpolationAmount( delta ) );
		return _currentVector4;
	}

	public static Vector4 Apply( Smoothing? sm, Vector4 value, float delta )
	{
		if ( sm == null ) return value;
		return sm.Smooth( value, delta );
	}

	Quaternion _currentQuaternion = Quaternion.Identity;

	public Quaternion Smooth( Quaternion nextValue, float delta )
	{
		// Godot's Slerp expects unit quaternions, so both ends are normalized first.
		_currentQuaternion = _currentQuaternion.GetNormalized();
		_currentQuaternion = _currentQuaternion.Slerp
		(
			nextValue.GetNormalized(),
			_ComputeInterpolationAmount( delta )
		);
		return _currentQuaternion;
	}

	public static Quaternion Apply( Smoothing? sm, Quaternion value, float delta )
	{
		if ( sm == null ) return value;
		return sm.Smooth( value, delta );
	}

	/// <summary>
	/// These are the start values until SetCurrent or ApplyWith sets one: zero for floats and
	/// vectors, identity for quaternions and black for colors.
	/// </summary>
	Color _currentColor = Colors.Black;

	public Color Smooth( Color nextValue, float delta )
	{
		_currentColor = _currentColor.Lerp( nextValue, _ComputeInterpolationAmount( delta ) );
		return _currentColor;
	}

	public static Color Apply( Smoothing? sm, Color value, float delta )
	{
		if ( sm == null ) return value;
		return sm.Smooth( value, delta );
	}


	protected virtual float _ComputeInterpolationAmount( float delta )
	{
		return 0.0f;
	}

	public virtual float ComputeDuration( float delta = 1.0f / 60.0f / 8, float tresholdValue = 0.01f )
	{
		// The float state is borrowed for a simulated decay from 1 toward 0 and is restored
		// afterwards.
		var start = _currentFloat;

		var value = 1.0f;
		_currentFloat = 1.0f;

		var duration = 0.0f;
		var lastValue = value;

		// The simulation is capped at 120 seconds. With the base amount of 0 the value stays at 1,
		// so the loop runs until it reaches this cap.
		var maxDuration = 120; 

		Safe.While
		( 
			()=> { return value > tresholdValue && duration < maxDuration; } ,
			()=>
			{
				lastValue = value;
				value = Smooth( 0.0f, delta );
				duration += delta;
			}
		);

		_currentFloat = start;

		// Remaps the threshold from the range between the last two simulated values onto the time
		// span of the last step, which places the crossing inside that step rather than at its
		// end.
		return MathX.RemapClamped
		( 
			tresholdValue, 
			lastValue, 
			value, 
			duration - delta, 
			duration
		);
	}
}
