/*
 * An input icon for one half of a gamepad axis. Its default text joins the axis and half names,
 * and its short caption depends only on the axis. Two icons count as equal when both axis and half
 * match, so separate resources with the same settings compare and hash alike.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class GamePadAxisIcon:InputIcon
{
    [Export] public JoyAxis axis;
    [Export] public GamePadAxisType type;

    /// <summary>
    /// The axis with its half, e.g. "LeftX Negative".
    /// </summary>
    public override LocalizedString GetDefaultLocale()
    {
        return LocaleText.Create( axis + " " + type );
    }

    /// <summary>
    /// Sticks are captioned L or R, triggers LT or RT.
    /// </summary>
    public override LocalizedString GetIconLocale()
    {
        switch ( axis )
        {
            case JoyAxis.LeftX:
            case JoyAxis.LeftY:        return LocaleText.Create( "L" );
            case JoyAxis.RightX:
            case JoyAxis.RightY:       return LocaleText.Create( "R" );
            case JoyAxis.TriggerLeft:  return LocaleText.Create( "LT" );
            case JoyAxis.TriggerRight: return LocaleText.Create( "RT" );
        }

        // Axes without a short caption show the full default text.
        return GetDefaultLocale();
    }

    public override bool Equals( object obj )
    {
        return obj is GamePadAxisIcon other && other.axis == axis && other.type == type;
    }

    public override int GetHashCode()
    {
        // The class type is mixed into the hash, so an axis icon and a button icon with the same
        // enum number still hash from different inputs.
        return System.HashCode.Combine( typeof( GamePadAxisIcon ), axis, type );
    }
}
