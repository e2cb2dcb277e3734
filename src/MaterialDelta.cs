/*
 * Records which color and float uniforms differ between two materials of the same shader type,
 * keeping b's values so the changed properties can be listed or applied.
 */
namespace Welnevio
{
  using Godot;
  using System;
  using System.Collections.Generic;
  using System.Text;

  [Tool, GlobalClass]
  public partial class MaterialDelta:Resource
  {
    public List<ColorProperty> colorProperties = new List<ColorProperty>();
    public List<FloatProperty> floatProperties = new List<FloatProperty>();

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();

      // Lists names only, each followed by a comma and space, so the text ends with a trailing
      // separator and is empty when nothing differs.
      colorProperties.ForEach( (c) => sb.Append( c.propertyName.propertyName + ", " ));
      floatProperties.ForEach( (f) => sb.Append( f.propertyName.propertyName + ", " ));

      return sb.ToString();
    }

    public static MaterialDelta Create( Material a, Material b )
    {
      // Returns null rather than an empty delta when shader types differ, so callers must tell the
      // two cases apart.
      if ( ! Materials.HaveSameShaderType( a, b ) )
      {
        return null;
      }

      MaterialDelta delta = new MaterialDelta();

      Shaders.GetUniformMembers( a ).ForEach( (u) => 
      {
        if( Variant.Type.Color == u.type )
        {
          Color ca = u.Get<Color>( a );
          Color cb = u.Get<Color>( b );

          if ( ca == cb )
          {
            // Inside the lambda, return skips only this uniform, so equal values add no entry.
            return;
          }

          delta.colorProperties.Add( ColorProperty.Create( u.name, cb ));
        }

        if( Variant.Type.Float == u.type )
        {
          float ca = u.Get<float>( a );
          float cb = u.Get<float>( b );

          if ( ca == cb )
          {
            return;
          }

          delta.floatProperties.Add( FloatProperty.Create( u.name, cb ));
        }
      }
      );

      return delta;     
    }
  }
}
