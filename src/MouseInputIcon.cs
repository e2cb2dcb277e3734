/*
 * Describes an input icon for one mouse button, with a default label built from the button's name
 * and equality decided by the button alone.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class MouseInputIcon:InputIcon
{
    [Export] public MouseButton button = MouseButton.Left;

    public override LocalizedString GetDefaultLocale()
    {
        return LocaleText.Create( "Mouse " + button );
    }

    public override bool Equals( object obj )
    {
        return obj is MouseInputIcon other && other.button == button;
    }

    public override int GetHashCode()
    {
        // Consistent with Equals: icons with equal buttons get equal hashes.
        return System.HashCode.Combine( typeof( MouseInputIcon ), button );
    }
}
