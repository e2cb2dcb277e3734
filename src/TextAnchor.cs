/*
 * A fixed pair of line index and character index; Copy makes an equal new instance, and info
 * renders it as "3 (12)".
 */
namespace Welnevio
{
  public class TextAnchor
  {
    public readonly int lineIndex;
    public readonly int characterIndex;
    
    public TextAnchor( int lineIndex, int characterIndex )
    {
      this.lineIndex = lineIndex;
      this.characterIndex = characterIndex;
    }

    public TextAnchor Copy()
    {
      return new TextAnchor( lineIndex, characterIndex );
    }

    public string info
    {
      get
      {
        return lineIndex + " (" + characterIndex + ")";
      }
    }
  }
}
