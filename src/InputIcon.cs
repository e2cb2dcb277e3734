using Godot;

namespace Welnevio;

/// <summary>
/// A prompt icon for one input. Icons are compared by value, since sensors create new icon
/// objects on every call; subclasses compare their own fields.
/// </summary>
[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class InputIcon:Resource
{
    /// <summary>
    /// The readable name of the input. Icons without their own name use the resource name.
    /// </summary>
    public virtual LocalizedString GetDefaultLocale()
    {
        return LocaleText.Create( ResourceName );
    }

    /// <summary>
    /// The short caption drawn on the icon; the readable name unless a subclass has a shorter one.
    /// </summary>
    public virtual LocalizedString GetIconLocale()
    {
        return GetDefaultLocale();
    }
}
