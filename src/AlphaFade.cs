/*
 * Produces shader snippets that fade or cut away fragments according to an alpha variable.
 * Fragment returns one snippet for each handled AlphaFadeMode. Includes supplies the noise library
 * only for NoiseDitherDiscard, because only that snippet calls ditherDiscard.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  public static class AlphaFade
  {
    public static List<ShaderCode> Includes( string variableName, AlphaFadeMode mode )
    {
        if ( mode != AlphaFadeMode.NoiseDitherDiscard )
        {
          return null;
        }

        return ShaderGenerationModule.IncludeNoiseLibrary();
    }

    public static string Fragment( string variableName, AlphaFadeMode mode )
    {
      if ( mode == AlphaFadeMode.Alpha )
      {
        return "  ALPHA *= " + variableName + ";\n";
      }

      // The three threshold modes differ only in the test: Zero discards values at or below 0.001,
      // One discards anything under 1.0 so that only fully opaque fragments stay, and Half
      // discards values at or below 0.5.
      if ( mode == AlphaFadeMode.DiscardTresholdZero )
      {
        return
        RegexUtility.Indent(@"
        if ( " + variableName + @" <= 0.001 )
        {
          discard;
        }
        ", "  ", true);
      }

      if ( mode == AlphaFadeMode.DiscardTresholdOne )
      {
        return
        RegexUtility.Indent(@"
        if ( " + variableName + @" < 1.0 )
        {
          discard;
        }
        ", "  ", true);
      }

      if ( mode == AlphaFadeMode.DiscardTresholdHalf )
      {
        return
        RegexUtility.Indent(@"
        if ( " + variableName + @" <= 0.5 )
        {
          discard;
        }
        ", "  ", true);
      }

      if ( mode == AlphaFadeMode.NoiseDitherDiscard )
      {
        return
        RegexUtility.Indent(@"
        if ( ditherDiscard( " + variableName + @", FRAGCOORD ) )
        {
          discard;
        }
        ", "  ", true);
      }

      // Any other mode returns null, so callers must handle a missing snippet.
      return null;
    }
  }
}
