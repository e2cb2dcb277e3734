namespace Welnevio
{
  /// <summary>
  /// One piece of generated shader text. Sortable pieces may be merged with an equal piece of the
  /// same phase when the shader is assembled; unsortable ones always keep their place.
  /// </summary>
  public abstract class ShaderCode
  {
    public bool sortableCode = true;

    public abstract string GetCode();
  }
}
