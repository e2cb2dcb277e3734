namespace Welnevio
{
  /// <summary>
  /// ___ takes the mode of the parent fading module.
  /// </summary>
  public enum AlphaFadeMode
  {
    ___,
    Alpha,
    NoiseDitherDiscard,
    DiscardTresholdZero,
    DiscardTresholdHalf,
    DiscardTresholdOne
  }
}
