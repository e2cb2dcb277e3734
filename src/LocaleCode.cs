namespace Welnevio
{
  /// <summary>
  /// The languages texts can be given in (ISO 639-1 codes).
  /// </summary>
  public enum LocaleCode
  {
    en
  }
}
