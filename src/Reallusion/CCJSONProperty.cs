/*
 * Wraps one named JSON key and reads it into a typed value, recording in exists whether the key
 * was present.
 */
using System;
using System.Collections.Generic;
using Godot;
using Godot.Collections;

namespace Welnevio.Reallusion;

public class CCJSONProperty<T>
{
    protected string _name;

    public string name
    {
        get 
        {   
            return _name;
        }
    }

    public T value;
    public bool exists;
    protected Func<JSONData, T> _customReader;

    public CCJSONProperty( string name )
    {
        _name = name;
    }

    public void SetReader( Func<JSONData, T> reader = null)
    {
        _name = name;
        _customReader = reader;
    }

    public T GetOr( T alternative )
    {
        if ( !exists )
        {
            return alternative;
        }

        return this.value;
    }

    /// <summary>
    /// A missing key leaves value untouched and sets exists to false. Otherwise a reader set
    /// through SetReader takes priority. Without one, T picks the conversion among int, float,
    /// string and List&lt;float&gt;. For any other T, value stays unchanged while exists still
    /// becomes true.
    /// </summary>
    public void Read( JSONObject root )
    {
        if ( !root.HasKey( _name ) )
        {
            exists = false;
            return;
        }

        var d = root.Get( _name );

        if ( _customReader != null )
        {
            Set( _customReader( d ) );
        }
        else
        if ( Is( typeof( int ) ) )
        {
            Set( d.intValue );
        }
        else
        if ( Is( typeof( float ) ) )
        {
            Set( d.floatValue );
        }
        else
        if ( Is( typeof( string ) ) )
        {
            Set( d.stringValue );
        }
        else
        if ( Is( typeof( List<float> ) ) )
        {
            Set( d.AsArray().AsFloatList() );
        }

        exists = true;        
    }

    void Set( object value )
    {
        // The boxed result is cast back to T, matching the branch chosen by Is.
        this.value = (T) value;
    }

    bool Is( System.Type type )
    {
        return typeof( T ) == type;
    }

}
