using Godot;

namespace Welnevio
{
  /// <summary>
  /// A text typed in per language, one field per LocaleCode.
  /// </summary>
  [Tool]
  [GlobalClass]
  public partial class LocaleText : LocalizedString
  {
    [Export( PropertyHint.MultilineText )]
    public string en = "";

    public override string currentValue => GetValue( LocaleManager.currentLanguage );

    string GetValue( LocaleCode code )
    {
      switch ( code )
      {
        case LocaleCode.en: return en;
      }

      return en;
    }

    /// <summary>
    /// A text with the same value in every language, e.g. a key name.
    /// </summary>
    public static LocaleText Create( string text )
    {
      var localeText = new LocaleText();
      localeText.en = text;
      return localeText;
    }
  }
}
