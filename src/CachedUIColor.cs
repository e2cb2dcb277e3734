/*
 * Keeps the last color computed for a control from one style property, and flags after each
 * Compute whether it differs from the previous result.
 */
using Godot;

namespace Welnevio;

public class CachedUIColor
{
  public static CachedUIColor Create( UIStyleColorProperty colorProperty, string shaderPropertyName = "" )
  {
    return new CachedUIColor(){property = colorProperty, shaderPropertyName = shaderPropertyName, defaultColor = Colors.White };
  }

  public UIStyleColorProperty property;
  public string               shaderPropertyName;

  public bool changed;
  public Color color;
  public Color defaultColor = Colors.White;

  public void Compute( Control control )
  {
    var newColor = UIColor.Compute( control, property, shaderPropertyName, defaultColor );
    // Before the first change, color holds the zero Color, so a first result of transparent black
    // leaves changed false.
    changed = color != newColor;

    if( changed )
    {
      color = newColor;
    }
  }
}
