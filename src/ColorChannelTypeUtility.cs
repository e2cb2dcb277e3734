namespace Welnevio
{
  public static class ColorChannelTypeUtility
  {
    /// <summary>
    /// Single channels are plain swizzles; derived values call a function of the Colors library.
    /// </summary>
    public static bool NeedsIncludesForGLSLMember( ColorChannelType type )
    {
      return ColorChannelType.Luminance == type;
    }

    public static string ToGLSLMember( string vectorName, ColorChannelType type )
    {
      if ( ColorChannelType.Luminance == type )
      {
        return "luminance( " + vectorName + ".rgb )";
      }

      var swizzle = ColorChannelType.Red == type ? "r" :
                    ColorChannelType.Green == type ? "g" :
                    ColorChannelType.Blue == type ? "b" : "a";

      return vectorName + "." + swizzle;
    }
  }
}
