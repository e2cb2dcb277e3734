/*
 * Caches a number computed for a control from a style property, as a float or rounded to an int,
 * and flags whether the latest Compute changed it. The factory methods choose the mode, and SetMin
 * returns the instance so it can be chained after them.
 */
using Godot;
using System;

namespace Welnevio;

public class CachedUINumber
{
  public CachedUINumber SetMin(int min)
  {
    minInt = min;
    return this;
  }
  
  public static CachedUINumber AsFloat( UIStyleNumberProperty numberProperty, string shaderPropertyName = "" )
  {
    return new CachedUINumber(){property = numberProperty, shaderPropertyName = shaderPropertyName, alternative = 0f };
  }  

  public static CachedUINumber AsInt( UIStyleNumberProperty numberProperty, string shaderPropertyName = "" )
  {
    return new CachedUINumber(){property = numberProperty, shaderPropertyName = shaderPropertyName, alternative = 0f, isInt = true };
  }

  public static CachedUINumber AsInt( string shaderPropertyName)
  {
    return AsInt( UIStyleNumberProperty.FloatShaderProperty, shaderPropertyName );
  }

  public UIStyleNumberProperty property;
  public string                shaderPropertyName;
  
  public bool       isInt;
  public float      value;
  public int        valueInt;
  
  public bool       changed;

  public float      alternative;
  public float      relative;

  public int minInt = -1000000;
  public int maxInt = 1000000;

  public void Compute( Control control )
  {
    var newValue = UINumber.Compute( control, property, shaderPropertyName, alternative, relative );

    if( isInt )
    {
      // Rounds first, then raises the result to minInt: with minInt 0, -4.4 rounds to -4 and
      // Math.Max gives 0.
      var newValueInt = Math.Max( minInt, Mathf.RoundToInt( newValue ) );  

      // In int mode only valueInt is updated, and value keeps its old contents.
      changed = !( newValueInt == valueInt );

      if( changed )
      {
        valueInt = newValueInt;
      }
    }
    else
    {
      changed = !( value == newValue );

      if( changed )
      {
        value = newValue;
      }
    }

  }
}
