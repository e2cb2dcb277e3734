using System.Collections.Generic;

namespace Welnevio
{
  public class ShaderVariant
  {
    public List<ShaderCode> shaderCode = new List<ShaderCode>();

    /// <summary>
    /// Every variant of a followed by every variant of b. A null or empty list leaves the other one
    /// as it is.
    /// </summary>
    public static List<ShaderVariant> CombineVariants( List<ShaderVariant> a, List<ShaderVariant> b )
    {
      if ( a == null || a.Count == 0 )
      {
        return b;
      }

      if ( b == null || b.Count == 0 )
      {
        return a;
      }

      var combined = new List<ShaderVariant>();

      a.ForEach( va =>
      {
        b.ForEach( vb =>
        {
          var code = new List<ShaderCode>();

          if ( va.shaderCode != null )
          {
            code.AddRange( va.shaderCode );
          }

          if ( vb.shaderCode != null )
          {
            code.AddRange( vb.shaderCode );
          }

          combined.Add( new ShaderVariant{ shaderCode = code } );
        });
      });

      return combined;
    }
  }
}
