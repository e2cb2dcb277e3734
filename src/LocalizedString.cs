using Godot;

namespace Welnevio
{
  /// <summary>
  /// A text that has a value per language; currentValue is the one of the current language
  /// (LocaleManager.currentLanguage).
  /// </summary>
  [Tool]
  [GlobalClass]
  public abstract partial class LocalizedString : Resource
  {
    public abstract string currentValue { get; }

    /// <summary>
    /// The current value of the text; an empty string for a missing text.
    /// </summary>
    public static string Get( LocalizedString localized )
    {
      if ( localized == null )
      {
        return "";
      }

      return localized.currentValue;
    }
  }
}
