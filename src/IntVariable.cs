/*
 * Holds an integer whose setter, when a variable class is linked, lets that class decide the
 * stored value and then fires change, direction and bound events.
 */
using System;
using Godot;
using Welnevio;

namespace Welnevio
{
  [Tool, GlobalClass, Icon("res://addons/welnevio_action_library/Icons/GameObject.svg")]
  public partial class IntVariable:Node
  {
    [Export]
      public IntVariableClass variableClass;
    

      private int _value = 0;

    [Export]
      public int value
      {
        get
        {
          return _value;
        }
        set
        {
          // Without a class the value is stored directly and no events fire.
          if( variableClass == null )
          {
            _value = value;
            return;
          }

          var oldValue = _value;
          var newValue = variableClass.SetValue( this, oldValue, value );
          _value = newValue;

          // Events fire only when the stored result differs, so a class returning the old value
          // suppresses them all.
          if( oldValue == newValue )
          {
            return;
          }

          onChange?.Trigger();

          if( newValue > oldValue )
          {
            onIncrease?.Trigger();
          }else
          if( newValue < oldValue )
          {
            onDecrease?.Trigger();
          }

          // Bound checks run regardless of direction, so hitting min fires onDecrease and then
          // onMin.
          if( newValue == variableClass.min )
          {
            onMin?.Trigger();
          }

          if( newValue == variableClass.max )
          {
            onMax?.Trigger();
          }
        }
      }

    [Export]
      public Action onChange;

    [Export]
      public Action onIncrease;

    [Export]
      public Action onDecrease;

    [Export]
      public Action onMax;

    [Export]
      public Action onMin;
      
  }
}
