using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class KeyIcon:InputIcon
{
    [Export] public Key key;
    [Export] public KeyLocation location = KeyLocation.Unspecified;

    /// <summary>
    /// The key's name with its side, e.g. "Left Shift".
    /// </summary>
    public override LocalizedString GetDefaultLocale()
    {
        var name = OS.GetKeycodeString( key );

        if ( location == KeyLocation.Unspecified )
        {
            return LocaleText.Create( name );
        }

        return LocaleText.Create( location + " " + name );
    }

    /// <summary>
    /// The key's name without the side, which the icon shows with its left or right indicator.
    /// </summary>
    public override LocalizedString GetIconLocale()
    {
        return LocaleText.Create( OS.GetKeycodeString( key ) );
    }

    public override bool Equals( object obj )
    {
        return obj is KeyIcon other && other.key == key && other.location == location;
    }

    public override int GetHashCode()
    {
        return System.HashCode.Combine( typeof( KeyIcon ), key, location );
    }
}
