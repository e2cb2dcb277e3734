/*
 * Caches the last value pushed for a shader property. Update returns when the cached and current
 * values are the same object reference; otherwise it applies the property globally and stores the
 * current value.
 */
using Godot;

namespace Welnevio
{
  public class AssignedShaderProperty
  {
    public ShaderProperty property;
    public Variant value;

    public static AssignedShaderProperty From( ShaderProperty sp )
    {
      return new AssignedShaderProperty(){ property = sp };
    }

    public void Update()
    {
      if ( (object) value == (object) property.GetValue() )
      {
        return;
      }

      property.ApplyGlobal();
      value = property.GetValue();
    }
  }
}
