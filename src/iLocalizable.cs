namespace Welnevio
{
  /// <summary>
  /// Nodes that show localized text; the LocaleManager calls UpdateLocalization when the language
  /// changes.
  /// </summary>
  public interface iLocalizable
  {
    void UpdateLocalization();
  }
}
