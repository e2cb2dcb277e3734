/*
 * Collects ints, floats, vectors and colors and serializes them into a push-constant byte block.
 * Writes go through cursors over lists that are kept between uses, so `Reset` rewinds and later
 * writes overwrite in place. `bytes` then emits floats first, then ints, then zero padding up to a
 * multiple of 16 bytes.
 */
using System;
using System.Collections.Generic;

using Godot;

namespace Welnevio;

public class RDPushConstants
{ 
	/// <summary>
	/// Stored values are kept; only the cursors rewind, so the next writes overwrite from the
	/// start.
	/// </summary>
	public void Reset()
	{
		_floatIndex = 0;
		_intIndex = 0;
	}

	/// <summary>
	/// `size` counts values written since the last reset, while `internalSize` counts all stored
	/// values and can be larger.
	/// </summary>
	public int size => _floatIndex + _intIndex;
	public int internalSize => _floats.Count + _ints.Count;
	public string info => $"size:{size} internalSize:{internalSize} bytes:{_bytes?.Length.ToString() ?? "null" } floats:{_floats.Count} ints:{_ints.Count}";

	protected int _floatIndex = 0;
	protected int _intIndex = 0;
	protected byte[] _bytes = null;

	public void Clear()
	{
		_floats.Clear();
		_ints.Clear();
		_bytes = null;
	}

	/// <summary>
	/// Values are matched by runtime type, and unlisted types are skipped without error. Vector2I
	/// and Vector3I are passed to the float writers here, so their components land among the
	/// floats, and a Color becomes four floats in RGBA order.
	/// </summary>
	public void SetOrAdd( bool reset, params object[] objects )
	{
		if ( reset )
			Reset();

		for ( int i = 0; i < objects.Length; i++ )
		{			
			if ( objects[i] is int ) { var v = (int)objects[i]; _AddInt( v ); continue; }
			if ( objects[i] is float ) { var v = (float)objects[i]; _AddFloat( v ); continue; }
			if ( objects[i] is Vector2 ) { var v = (Vector2)objects[i]; _AddVector2( v ); continue; }
			if ( objects[i] is Vector2I ) { var v = (Vector2I)objects[i]; _AddVector2( v ); continue; }
			if ( objects[i] is Vector3 ) { var v = (Vector3)objects[i]; _AddVector3( v ); continue; }
			if ( objects[i] is Vector3I ) { var v = (Vector3I)objects[i]; _AddVector3( v ); continue; }
			if ( objects[i] is Vector4 ) { var v = (Vector4)objects[i]; _AddVector4( v ); continue; }
			if ( objects[i] is Color ) { var v = (Color)objects[i]; _AddVector4( v.ToVector4() ); continue; }
		}
	}

	public void Set( params object[] objects )
	{
		SetOrAdd( true, objects );
	}
	
	// =============================

	protected void _AddFloat( float value )
	{
		// At the end of the list the value is appended; otherwise it overwrites the stored value
		// at the cursor.
		if ( _floatIndex >= _floats.Count )
		{
			_floats.Add( value );
			_floatIndex = _floats.Count;
			return;
		}

		_floats[ _floatIndex ] = value;
		_floatIndex++;
	}

	protected void _AddInt( int value )
	{
		if ( _intIndex >= _ints.Count )
		{
			_ints.Add( value );
			_intIndex = _ints.Count;
			return;
		}

		_ints[ _intIndex ] = value;
		_intIndex++;
	}


	/// <summary>
	/// These overloads write at the current cursors without resetting.
	/// </summary>
	public void Add( params float[] values )
	{
		for ( int i = 0; i < values.Length; i++ )
			_AddFloat( values[ i ] );
	}

	protected void _AddVector2( Vector2 value )
	{
		_AddFloat( value.X );
		_AddFloat( value.Y );
	}

	protected void _AddVector2I( Vector2I value )
	{
		_AddInt( value.X );
		_AddInt( value.Y );
	}

	public void Add( params Vector2[] values )
	{
		for ( int i = 0; i < values.Length; i++ )
			_AddVector2( values[ i ] );
	}

	public void Add( params Vector2I[] values )
	{
		for ( int i = 0; i < values.Length; i++ )
			_AddVector2I( values[ i ] );
	}

	protected void _AddVector3( Vector3 value )
	{
		_AddFloat( value.X );
		_AddFloat( value.Y );
		_AddFloat( value.Z );
	}

	protected void _AddVector3I( Vector3I value )
	{
		_AddInt( value.X );
		_AddInt( value.Y );
		_AddInt( value.Z );
	}

	public void Add( params Vector3[] values )
	{
		for ( int i = 0; i < values.Length; i++ )
			_AddVector3( values[ i ] );
	}

	public void Add( params Vector3I[] values )
	{
		for ( int i = 0; i < values.Length; i++ )
			_AddVector3I( values[ i ] );
	}

	protected void _AddVector4( Vector4 value )
	{
		_AddFloat( value.X );
		_AddFloat( value.Y );
		_AddFloat( value.Z );
		_AddFloat( value.W );
	}

	public void Add( params Vector4[] values )
	{
		for ( int i = 0; i < values.Length; i++ )
			_AddVector4( values[ i ] );
	}

	public void Add( params int[] values )
	{
		for ( int i = 0; i < values.Length; i++ )
			_AddInt( values[ i ] );
	}

	public byte[] bytes
	{
		get
		{
			// Every value takes 4 bytes, and the total is rounded up to a multiple of 16; 3 floats
			// plus 2 ints give 20 bytes, padded to 32.
			int _pushConstantsSize = ( _intIndex + _floatIndex ) * 4 ;

			while ( _pushConstantsSize % 16 != 0 )
				_pushConstantsSize ++;

			// The buffer is reused while the padded size is unchanged, so earlier contents can
			// remain.
			if ( _bytes == null || _bytes.Length != _pushConstantsSize )
				_bytes = new byte[ _pushConstantsSize ];

			// Floats always come first, whatever order values were added in, so the shader's block
			// must declare its floats before its ints.
			for (int i = 0; i < _floatIndex; i++)
				Array.Copy( BitConverter.GetBytes( _floats[ i ] ), 0, _bytes, i * 4, 4 );

			var offset = _floatIndex * 4;

			for (int i = 0; i < _intIndex; i++)
				Array.Copy( BitConverter.GetBytes( _ints[ i ] ), 0, _bytes, i * 4 + offset, 4 );

			offset += _intIndex * 4;
			
			// Padding is cleared so a reused buffer carries no old values past the written data.
			for ( var i= offset; i < _bytes.Length; i++)
				_bytes[ i ] = 0;

			return _bytes;
		}
	}

	/// <summary>
	/// These lists only grow through writes; only `Clear` empties them.
	/// </summary>
	protected List<float> _floats = new List<float>();
	protected List<int> _ints = new List<int>();

 }
