/*
 * Colour correction that remaps red, green and blue each through its own curve and keeps alpha as
 * it is.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class RGBCurves:_XX_ColorCorrectionModifier
  {
    [Export] public Curve r;
    [Export] public Curve g;
    [Export] public Curve b;

    protected override Color _Modify( Color color )
    {
      // A missing curve leaves its channel unchanged.
      var r = this.r == null ? color.R :  this.r.Sample( color.R );
      var g = this.g == null ? color.G :  this.g.Sample( color.G );
      var b = this.b == null ? color.B :  this.b.Sample( color.B );

      return new Color(r, g, b, color.A);
    }
  }
}
