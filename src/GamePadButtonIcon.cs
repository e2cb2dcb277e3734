/*
 * An input icon for one gamepad button, captioned by its enum name unless it has a short caption.
 * Equality and hash depend only on the button, so separate resources for the same button match.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class GamePadButtonIcon:InputIcon
{
    [Export] public JoyButton button;

    public override LocalizedString GetDefaultLocale()
    {
        return LocaleText.Create( button.ToString() );
    }

    /// <summary>
    /// Short captions for the buttons that have a common one, e.g. "LB" or "R3"; the others use
    /// their name.
    /// </summary>
    public override LocalizedString GetIconLocale()
    {
        switch ( button )
        {
            case JoyButton.LeftShoulder:  return LocaleText.Create( "LB" );
            case JoyButton.RightShoulder: return LocaleText.Create( "RB" );
            case JoyButton.LeftStick:     return LocaleText.Create( "L3" );
            case JoyButton.RightStick:    return LocaleText.Create( "R3" );
        }

        return GetDefaultLocale();
    }

    public override bool Equals( object obj )
    {
        // Only the button is compared, not the resource's identity.
        return obj is GamePadButtonIcon other && other.button == button;
    }

    public override int GetHashCode()
    {
        return System.HashCode.Combine( typeof( GamePadButtonIcon ), button );
    }
}
