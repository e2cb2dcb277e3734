/*
 * Maps input icons to the definitions that draw them and to their localized labels. ResolveIcons
 * first replaces each sensor icon with the icons its sensor reports. It then walks that flat list,
 * asking the non-null definitions whether a run of icons starting at the current position forms a
 * combined icon, and wraps each matched run in a CombinedIcon. GetInputIconDefinition picks a
 * definition from the icon's type and its key, button or axis, and otherwise falls back to any
 * definition that claims the icon.
 */
using Godot;
using System;
using System.Collections.Generic;

using Welnevio;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  [Icon( "res://addons/welnevio_action_library/Icons/Sensor.svg" )]
  public partial class InputIconsLibrary:Resource
  {
    [Export] public Font font = null;
    [Export] public UINumber fontSize;
    
    [Export] public float iconHeightInEm = 2;

    [ExportGroup( "Mouse & Keyboard" )]
    [Export] public MouseInputIconDefinition mouseInputIcon;
    [Export] public DefaultInputIconDefinition keyboardKeys;
    [Export] public DefaultInputIconDefinition keyboardModifiers;
    /// <summary>
    /// The space, enter and modifier definitions are left out of GetAllDefinitions, so they are
    /// reached only through the key checks in GetInputIconDefinition.
    /// </summary>
    [Export] public DefaultInputIconDefinition keyboardSpaceKey;
    [Export] public DefaultInputIconDefinition keyboardEnterKey;

    [ExportGroup( "GamePad" )]
    
    [Export] public DefaultInputIconDefinition mainButtons;
    [Export] public DefaultInputIconDefinition leftShouldersButtons;
    [Export] public DefaultInputIconDefinition rightShouldersButtons;

    [Export] public DirectionalInputIconDefinition digitalPad;
    [Export] public DirectionalInputIconDefinition leftJoystick;
    [Export] public DirectionalInputIconDefinition rightJoystick;

    [ExportGroup( "Touchpad" )]
    [Export] public DefaultInputIconDefinition touchClick;
    [Export] public DefaultInputIconDefinition touchHold;
    [Export] public DirectionalInputIconDefinition swipeGesture;

    [ExportGroup( "Combined" )]
    [Export] public CombinedIconsDefinition combinedInputs;
    

    [ExportGroup( "Localization" )]
    [Export] public InputIconLocale[] locales=new InputIconLocale[]{};

    public LocalizedString GetInputLabel( InputIcon icon )
    {
      // The first entry whose icon equals the given icon wins, so later duplicates are ignored.
      var foundLocale = Arrays.FindIndex( locales, (il) => il.icon.Equals(icon));

      if( foundLocale != -1)
      {
        return locales[foundLocale].locale;
      }

      return icon.GetDefaultLocale();
    }

    public List<InputIconDefinition> GetAllDefinitions()
    {
      // Order matters because callers use Find on this list: combinedInputs comes first and is
      // tried before the single-device definitions. Unassigned slots are removed.
      return Lists.Filter( new List<InputIconDefinition> 
      {
        combinedInputs,
        mouseInputIcon,
        keyboardKeys,
       
        mainButtons,
        leftShouldersButtons,
        rightShouldersButtons,
        digitalPad,
        leftJoystick,
        rightJoystick,

        touchClick,
        touchHold,
        swipeGesture
      },  (l) => l != null );
    }

    public List<InputIcon> ResolveIcons( InputIcon[] icons )
    {
      var uncommitedIcons = new List<InputIcon>();

      // A sensor icon with no sensor adds nothing. Icons returned by a sensor are added as they
      // are and are not expanded again.
      foreach( var icon in icons )
      {
        if( icon is SensorIcon sensorIcon )
        {
          var sensor = sensorIcon.sensor;

          if( sensor != null )
          {
            uncommitedIcons.AddRange( sensor.GetInputIcons() );
          }
          
          continue;
        }

        uncommitedIcons.Add( icon );
      }
      
      var definitions = GetAllDefinitions();

      var resolvedIcons = new List<InputIcon>();

      int i = 0;

      while( i < uncommitedIcons.Count )
      {
        // A definition matches when its ResolveIcons returns anything other than -1 for position
        // i. The winner is asked again below to get the length of the run.
        var definition = definitions.Find( (d) => d.ResolveIcons( i, uncommitedIcons) != -1 );

        if( definition == null )
        {
          resolvedIcons.Add( uncommitedIcons[ i ] );
          i ++;
          continue;
        }
        
        var combinedIcon = new CombinedIcon();
        var numIcons = definition.ResolveIcons( i, uncommitedIcons );
        combinedIcon.icons = uncommitedIcons.GetRange( i, numIcons ).ToArray();
        // Example: with i = 2 and numIcons = 3, icons 2 to 4 are grouped, i becomes 4 here and
        // then 5 after the increment.
        i += numIcons - 1;
        resolvedIcons.Add( combinedIcon );  

        i ++;      
      }

      return resolvedIcons;
    }

    public InputIconDefinition GetInputIconDefinition( InputIcon icon )
    {
      if( icon is MouseInputIcon )
      {
        return mouseInputIcon;
      }

      if( icon is KeyIcon keyIcon )
      {
        // Enter and Space are checked before the modifier test, so they get their own definitions.
        if( (long) Key.Enter == (long) keyIcon.key )
        {
          return keyboardEnterKey;
        }
        
        if( Key.Space == keyIcon.key )
        {
          return keyboardSpaceKey;
        }

        if( KeySensor.IsModifierKey( keyIcon.key ) )
        {
          return keyboardModifiers;
        }

        return keyboardKeys;
      }

      if( icon is GamePadButtonIcon gamePadButtonIcon )
      {
        if( JoyButton.LeftShoulder == gamePadButtonIcon.button )
        {
          return leftShouldersButtons;
        }

        if( JoyButton.RightShoulder == gamePadButtonIcon.button )
        {
          return rightShouldersButtons;
        }

        // Any of the four d-pad buttons uses the directional digitalPad definition instead of
        // mainButtons.
        if( JoyButton.DpadUp == gamePadButtonIcon.button || JoyButton.DpadDown == gamePadButtonIcon.button || JoyButton.DpadLeft == gamePadButtonIcon.button || JoyButton.DpadRight == gamePadButtonIcon.button )
        {
          return digitalPad;
        }

        return mainButtons;
      }

      if( icon is GamePadAxisIcon gamePadAxisIcon )
      {
        if( gamePadAxisIcon.axis == JoyAxis.LeftX || JoyAxis.LeftY == gamePadAxisIcon.axis )
        {
          return leftJoystick;
        }

        if( JoyAxis.RightX == gamePadAxisIcon.axis || JoyAxis.RightY == gamePadAxisIcon.axis )
        {
          return rightJoystick;
        }

        // Trigger axes share the shoulder definitions with the shoulder buttons.
        if( JoyAxis.TriggerLeft == gamePadAxisIcon.axis )
        {
          return leftShouldersButtons;
        }

        if( JoyAxis.TriggerRight == gamePadAxisIcon.axis )
        {
          return rightShouldersButtons;
        }
      }
      
      // Other icon types and unmatched axes fall through to here. The result is null if no
      // definition reports HasIconFor.
      return GetAllDefinitions().Find(( d) => d.HasIconFor( icon ) );
    }
  }
}
