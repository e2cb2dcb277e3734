/*
 * Writes a style container's shader numbers and colors into a material.
 * UpdatePropertiesInHierarchy recurses up the style parents and applies the root first, then each
 * child down to the starting container. A nearer container therefore writes last and replaces any
 * values set under the same names by its ancestors. On that path every value is computed against
 * the material container, not the container that declared it.
 */
using Godot;

namespace Welnevio;

public class UIShaderProperties
{
  public static void UpdateProperties( UIStylePropertyContainer container, Material material )
  {
    ShaderUINumber[] shaderUINumbers = container.GetShaderUINumbers();

    if( shaderUINumbers != null )
    {
      foreach( var shaderUINumber in shaderUINumbers )
      {
        if( shaderUINumber != null )
        {
          shaderUINumber.UpdateMaterial( container, material );
        }
      }
    }

    ShaderUIColor[] shaderUIColors = container.GetShaderUIColors();
    
    if( shaderUIColors != null )
    {
      foreach( var shaderUIColor in shaderUIColors )
      {
        if( shaderUIColor != null )
        {
          shaderUIColor.UpdateMaterial( container, material );
        }
      }
    }
  }

  public static void UpdatePropertiesInHierarchy( UIStylePropertyContainer styleContainer, Material material )
  {
    // Uses the same container as source and target, so it differs from UpdateProperties only in
    // also applying the ancestors first.
    UIShaderProperties.UpdatePropertiesInHierarchy( styleContainer, styleContainer, material );
  }

  public static void UpdatePropertiesInHierarchy( UIStylePropertyContainer styleContainer, UIStylePropertyContainer materialContainer, Material material )
  {
    var parent = styleContainer.GetUIStyleParent();
    
    if( parent != null )
    {
      // Recursing before the call below makes ancestors write first: root, then parent, then this
      // container.
      UIShaderProperties.UpdatePropertiesInHierarchy( parent, materialContainer, material );
    }

    UpdatePropertiesWith( styleContainer, materialContainer, material ); 
  }

  public static void UpdatePropertiesWith( UIStylePropertyContainer styleContainer, UIStylePropertyContainer materialContainer, Material material )
  {
    ShaderUINumber[] shaderUINumbers = styleContainer.GetShaderUINumbers();

    if( shaderUINumbers != null )
    {
      foreach( var shaderUINumber in shaderUINumbers )
      {
        if( shaderUINumber != null )
        {
          shaderUINumber.UpdateMaterial( materialContainer, material );
        }
      }
    }

    ShaderUIColor[] shaderUIColors = styleContainer.GetShaderUIColors();
    
    if( shaderUIColors != null )
    {
      foreach( var shaderUIColor in shaderUIColors )
      {
        if( shaderUIColor != null )
        {
          shaderUIColor.UpdateMaterial( materialContainer, material );
        }
      }
    }
  }

}
