/*
 * Base colour correction: Apply returns the input untouched when disabled, and otherwise blends it
 * toward the _Modify result by amount percent.
 */
using System;
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class _XX_ColorCorrectionModifier:Resource
  {
    [Export(PropertyHint.Range,"0,100 suffix:%")] public float amount = 100;
    [Export] public bool enabled = true;

    public Color Apply( Color color )
    {
      if( ! enabled )
      {
        return color;
      }

      var result = this._Modify( color );
      // For example, an amount of 25 moves a quarter of the way from the original colour toward
      // the modified one.
      return ColorX.Lerp( color, result, amount / 100f);
    }
   
    protected virtual Color _Modify( Color color ) // eg for RGB correction...
    {
      return color;
    }
    
  }
}
